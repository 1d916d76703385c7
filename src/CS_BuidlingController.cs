/*
 * Lets the player possess this building and walk it around the level. Start shows the normal model
 * and hides the possessed one. Update reads the player's CS_CharacterController and swaps the two
 * models: it takes possession while the player is possessing and this building's child
 * CS_BuildingTrigger holds them, and Space releases it. FixedUpdate moves the possessed building
 * with the camera-relative keys from CS_Cam, keeps the player centred on it, and silences the
 * stone sound whenever nothing is possessed.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CS_BuidlingController : MonoBehaviour
{
    private GameObject PlayerController;
    private AudioSource stone;

    [SerializeField]
    private GameObject ParticleSystem;

    private GameObject Cam;
    private bool bSafe;

    [SerializeField]
    private GameObject PossessedBuilding;

    [SerializeField]
    private GameObject NormBuilding;

    private void Start()
    {
        Cam = GameObject.FindWithTag("MainCamera");
        PlayerController = GameObject.FindWithTag("Player");
        stone = GetComponent<AudioSource>();
        // The stone sound stays off until Move finds a movement key held.
        stone.enabled = false;
        stone.loop = false;
        bSafe = false;
        NormBuilding.SetActive(true);
        PossessedBuilding.SetActive(false);
    }

    private void Update()
    {
        // The player is found again once a fall has replaced it.
        if (!PlayerController)
        {
            PlayerController = GameObject.FindWithTag("Player");
        }

        // bSafe is only set on the frame after possession starts, so the same Space press that
        // possessed does not undo it here. It is set only on the building whose trigger holds the
        // player, and marks that building as the possessed one.
        if (Input.GetKeyDown(KeyCode.Space) && PlayerController.GetComponent<CS_CharacterController>().isPossesing && bSafe)
        {
            PlayerController.GetComponent<CS_CharacterController>().isPossesing = false;

            PlayerController.GetComponent<CS_CharacterController>().Anim.SetInteger("iAnimState", 9); // Unpossess
            PlayerController.GetComponent<AudioSource>().Play();
            NormBuilding.SetActive(true);
            PossessedBuilding.SetActive(false);
            bSafe = false;
        }
        else if (PlayerController.GetComponent<CS_CharacterController>().isPossesing && (bSafe || GetComponentInChildren<CS_BuildingTrigger>().bIsTrigger))
        {
            // Once bSafe is true, this branch keeps holding even after the player leaves the
            // trigger, so the building stays possessed until Space is pressed.
            bSafe = true;
            NormBuilding.SetActive(false);
            PossessedBuilding.SetActive(true);
        }
    }

    private void FixedUpdate()
    {
        if (PlayerController.GetComponent<CS_CharacterController>().isPossesing && bSafe && !Cam.GetComponent<CS_Cam>().bIsPaused)
        {
            Move();
            // The particle effect is hidden while the building is being driven.
            ParticleSystem.SetActive(false);
            // The player's x and z snap to the building each step and its height is kept, so the
            // player rides along with the building.
            PlayerController.transform.position = new Vector3(gameObject.transform.position.x, PlayerController.transform.position.y, gameObject.transform.position.z);
        }

        // This runs after a release too, so the loop that Move switched on cannot keep playing
        // once possession ends.
        if (!PlayerController.GetComponent<CS_CharacterController>().isPossesing)
        {
            stone.enabled = false;
            stone.loop = false;
        }
    }

    /// <summary>
    /// Moves along only one axis per step, checking Away, Towards, Right and Left in that order.
    /// The keys come from CS_Cam, so they follow the side the camera is on. Translate works in the
    /// building's local space, at 0.05 units per fixed step.
    /// </summary>
    private void Move()
    {
        if (Input.GetKey(Cam.GetComponent<CS_Cam>().Away))
        {
            gameObject.transform.Translate(new Vector3(0.05f, 0.0f, 0.0f));
            stone.enabled = true;
            stone.loop = true;
        }
        else if (Input.GetKey(Cam.GetComponent<CS_Cam>().Towards))
        {
            gameObject.transform.Translate(new Vector3(-0.05f, 0.0f, 0.0f));
            stone.enabled = true;
            stone.loop = true;
        }
        else if (Input.GetKey(Cam.GetComponent<CS_Cam>().Right))
        {
            gameObject.transform.Translate(new Vector3(0.0f, 0.0f, -0.05f));
            stone.enabled = true;
            stone.loop = true;
        }
        else if (Input.GetKey(Cam.GetComponent<CS_Cam>().Left))
        {
            gameObject.transform.Translate(new Vector3(0.0f, 0.0f, 0.05f));
            stone.enabled = true;
            stone.loop = true;
        }
        else
        {
            // With no movement key held, the grinding sound stops.
            stone.enabled = false;
            stone.loop = false;
        }
    }
}
