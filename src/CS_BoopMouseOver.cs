/*
 * Plays this object's AudioSource each time PlaySound is called.
 */
using UnityEngine;

public class CS_BoopMouseOver : MonoBehaviour
{
    public void PlaySound()
    {
        gameObject.GetComponent<AudioSource>().Play();
    }
}
