/*
 * Plays the assigned AudioSource A whenever a collider tagged Collide enters this trigger.
 */
using UnityEngine;

public class CS_Collide : MonoBehaviour
{
    [SerializeField]
    private AudioSource A;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Collide")
        {
            A.Play();
        }
    }
}
