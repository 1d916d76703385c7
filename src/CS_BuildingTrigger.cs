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
        // The player is found again once a fall has replaced it.
        if (!Character)
        {
            Character = GameObject.FindWithTag("Player").GetComponent<CS_CharacterController>();
        }

        // Only a trigger holding the player writes, so another building's trigger cannot clear it.
        if (bIsTrigger)
        {
            Character.isTrigger = true;
        }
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
            Character.isTrigger = false;
        }
    }
}
