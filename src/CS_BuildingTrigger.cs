using UnityEngine;

/// <summary>
/// Tells CS_CharacterController whether the player is inside this trigger volume; possession is
/// only allowed then.
/// </summary>
public class CS_BuildingTrigger : MonoBehaviour
{
    private CS_CharacterController Character;

    public bool bIsTrigger;

    private void Start()
    {
        Character = GameObject.FindWithTag("Player").GetComponent<CS_CharacterController>();
    }

    private void Update()
    {
        // Copied every frame, not only on enter and exit.
        Character.isTrigger = bIsTrigger;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            bIsTrigger = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            bIsTrigger = false;
        }
    }
}
