using UnityEngine;

/// <summary>
/// Player walking and animation. Possession starts here and is ended by CS_BuidlingController.
/// </summary>
public class CS_CharacterController : MonoBehaviour
{
    private enum AnimState // This just makes these nice and neat when accessing.
    {
        IdleForwards,
        IdleAway,
        IdleLeft,
        IdleRight,
        WalkForwards,
        WalkAway,
        WalkLeft,
        WalkRight,
        /// <summary>
        /// The Animator's state 8; 9, which CS_BuidlingController sets to unpossess, has no name here.
        /// </summary>
        Possess    
    }

    public bool isPossesing;
    /// <summary>
    /// Set by CS_BuildingTrigger while the player is inside one of its volumes.
    /// </summary>
    public bool isTrigger;
    public Animator Anim;
    private GameObject Cam;
    private GameObject narrative;
    private const float fTotalTime = 2.0f;
    private bool bSpaceDown; // Space pressed since the last fixed step.
    private bool bWasPossesing; // Possessing as of the last frame's Update.
    
    private void Start()
    {
        isTrigger = false;
        isPossesing = false;
        Cam = GameObject.FindWithTag("MainCamera");
        Anim = gameObject.GetComponent<Animator>();
        narrative = GameObject.FindWithTag("Narrative");

        if (narrative)
        {
            narrative.SetActive(true);
        }
    }

    private void Update()
    {
        // Key presses and releases last one frame, which may run no fixed step, so they are read
        // here. A press that ends possession (in CS_BuidlingController, maybe earlier this frame)
        // is not kept for the next step.
        bSpaceDown |= Input.GetKeyDown(KeyCode.Space) && !isPossesing && !bWasPossesing;
        bWasPossesing = isPossesing;

        if (!Cam.GetComponent<CS_Cam>().bIsPaused && !isPossesing)
        {
            Animation();
        }
    }

    private void FixedUpdate()
    {
        
        // While paused there is no possession, walking or animation change.
        if (!Cam.GetComponent<CS_Cam>().bIsPaused)
        {
            if (bSpaceDown && !isPossesing && isTrigger) // If the user wants to possess an object (pressed the key & the player is in range of the object)
            {
                gameObject.GetComponent<AudioSource>().Play();
                isPossesing = true;

                Anim.SetInteger("iAnimState", (int)AnimState.Possess); // Set the possession animation to play

                if (narrative)
                {
                    if (narrative.activeSelf)
                    {
                        narrative.SetActive(false);
                    }
                }
            }
            else if (!isPossesing)
            {
                // While possessing, the player does not walk; the building carries it instead.
                MovePlayer();
            }
        }
        bSpaceDown = false;
    }

    private void MovePlayer() // Self expanatory
    {
        // Uses the same 0.05-unit local steps and key priority as the building, so both move the
        // same way for a given key.
        if (Input.GetKey(Cam.GetComponent<CS_Cam>().Away))
        {
            gameObject.transform.Translate(0.05f, 0.0f, 0.0f);
        }
        else if (Input.GetKey(Cam.GetComponent<CS_Cam>().Towards))
        {
            gameObject.transform.Translate(-0.05f, 0.0f, 0.0f);
        }
        else if (Input.GetKey(Cam.GetComponent<CS_Cam>().Right))
        {
            gameObject.transform.Translate(0.0f, 0.0f, -0.05f);
        }
        else if (Input.GetKey(Cam.GetComponent<CS_Cam>().Left))
        {
            gameObject.transform.Translate(0.0f, 0.0f, 0.05f);
        }
    }
    private void Animation()
    {
        // Reads the raw WASD and arrow keys rather than the remapped ones, so the walk state
        // depends on the key pressed, not on the camera side.
        if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
        {
            Anim.SetInteger("iAnimState", (int)AnimState.WalkAway);
        }
        else if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
        {
            Anim.SetInteger("iAnimState", (int)AnimState.WalkForwards);
        }
        else if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
        {
            Anim.SetInteger("iAnimState", (int)AnimState.WalkRight);
        }
        else if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
        {
            Anim.SetInteger("iAnimState", (int)AnimState.WalkLeft);
        }

        // Checked after the walk states, so a release in the same frame leaves the idle state
        // facing that key.
        if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.W))
        {
            Anim.SetInteger("iAnimState", (int)AnimState.IdleAway);
        }
        else if (Input.GetKeyUp(KeyCode.DownArrow) || (Input.GetKeyUp(KeyCode.S)))
        {
            Anim.SetInteger("iAnimState", (int)AnimState.IdleForwards);
        }
        else if (Input.GetKeyUp(KeyCode.RightArrow) || (Input.GetKeyUp(KeyCode.D)))
        {
            Anim.SetInteger("iAnimState", (int)AnimState.IdleRight);
        }
        else if (Input.GetKeyUp(KeyCode.LeftArrow) || (Input.GetKeyUp(KeyCode.A)))
        {
            Anim.SetInteger("iAnimState", (int)AnimState.IdleLeft);
        }
    }
}
