/*
 * Orbits the camera around the world origin in quarter turns on Q and E, but only once the lift's
 * level index reaches 2. It also tracks which of four sides it is viewing from. Every frame it
 * rewrites the public Towards, Away, Left and Right keys to match that side, so the movement keys
 * stay relative to the view for the scripts that read them. Escape or P toggles bIsPaused,
 * swapping the pause menu and the narrative object.
 */
using UnityEngine;

public class CS_Cam : MonoBehaviour
{
    /// <summary>
    /// These mark a turn in progress. bLeft is handled first, so an E press during a left turn
    /// starts only after the left turn ends.
    /// </summary>
    private bool bLeft;
    private bool bRight;
    private float fSpeed;
    /// <summary>
    /// Degrees turned in the current orbit: positive to the left, negative to the right. It is
    /// reset to 0 when a quarter turn ends.
    /// </summary>
    private float fAngle;

    public KeyCode Towards;
    public KeyCode Away;
    public KeyCode Left;
    public KeyCode Right;

    [SerializeField]
    private Direction currentDir;

    /// <summary>
    /// Movement scripts read this and stop while it is true.
    /// </summary>
    public bool bIsPaused;

    private GameObject PauseMenu;
    private GameObject Narrative;

    /// <summary>
    /// Sides are ordered Front, Right, Back, Left, so ++ and -- step to the neighbouring side. The
    /// two wrap-around cases are handled by hand in Update.
    /// </summary>
    public enum Direction
    {
        Front,
        Right,
        Back,
        Left
    }

    public Direction CurrentDirection
    {
        get
        {
            return currentDir;
        }
    }

    private void Start()
    {
        fSpeed = 45.0f;
        bLeft = bRight = false;
        currentDir = Direction.Front;
        // The same mapping as SetKeyFront; Update rewrites these every frame anyway.
        Towards = KeyCode.S;
        Away = KeyCode.W;
        Left = KeyCode.A;
        Right = KeyCode.D;
        bIsPaused = false;
        Narrative = GameObject.FindWithTag("Narrative");
        PauseMenu = GameObject.FindWithTag("PauseMenu");

        // Starts with the pause menu hidden and the narrative shown.
        if (PauseMenu)
        {
            PauseMenu.SetActive(false);
        }

        if (Narrative)
        {
            Narrative.SetActive(true);
        }
    }

    private void Update()
    {
        // The else-if makes one press act only once: it pauses or unpauses, never both in one
        // frame.
        if ((Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P)) && !bIsPaused)
        {
            bIsPaused = true;
            if (Narrative)
            {
                Narrative.SetActive(false);
            }
            PauseMenu.SetActive(true);
        }
        else if ((Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.P)) && bIsPaused)
        {
            bIsPaused = false;
            PauseMenu.SetActive(false);
            if (Narrative)
            {
                Narrative.SetActive(true);
            }
        }

        // currentDir only changes when a turn ends, so while the camera is turning, the keys still
        // match the side it started from.
        GetInput();
        SetKeyDefinitions();

        if (bLeft)
        {
            // Example: if fAngle ends at 90.4, the correction turns -0.4°, so the camera lands
            // exactly 90° from where the turn began.
            if (fAngle >= 90.0f)
            {
                // Turns back what the last step went past 90 degrees.
                gameObject.transform.RotateAround(Vector3.zero, Vector3.up, 90.0f - fAngle);
                bLeft = false;
                fAngle = 0.0f;

                // Turning left cycles Front to Left to Back to Right to Front. The decrement
                // covers Left to Back and Back to Right.
                if (currentDir == Direction.Right)
                {
                    currentDir = Direction.Front;
                }
                else if (currentDir == Direction.Front)
                {
                    currentDir = Direction.Left;
                }
                else
                {
                    currentDir--; // Subtract one from it.
                }
            }
            else
            {
                Orbit(1);
            }
        }
        else if (bRight)
        {
            if (fAngle <= -90.0f)
            {
                // Same correction for a right turn, taking fAngle back to exactly -90.
                gameObject.transform.RotateAround(Vector3.zero, Vector3.up, -90.0f - fAngle);
                bRight = false;
                fAngle = 0.0f;

                // Turning right cycles Front to Right to Back to Left to Front. Only Left needs
                // the wrap to Front.
                if (currentDir == Direction.Left)
                {
                    currentDir = Direction.Front;
                }
                else
                {
                    currentDir++; // Add one to it.
                }
            }
            else
            {
                Orbit(-1);
            }
        }
    }

    private void GetInput()
    {
        //This controls the camera being seen from 4 different angles.
        if(CS_Lift.Instance.iLevelNumber >= 2)
        {
            // If Q and E go down in the same frame, Q wins.
            if (Input.GetKeyDown(KeyCode.Q))
            {
                bLeft = true;
            }
            else if (Input.GetKeyDown(KeyCode.E))
            {
                bRight = true;
            }
        }
    }

    /// <summary>
    /// Rotates around the world's vertical axis through the origin. iDir is 1 for left and -1 for
    /// right. At 45°/s, a quarter turn takes about 2 s.
    /// </summary>
    private void Orbit(int iDir)
    {
        //This function allows the camera rotate to different sides.
        gameObject.transform.RotateAround(Vector3.zero, Vector3.up, fSpeed * Time.deltaTime * iDir);
        fAngle += fSpeed * Time.deltaTime * iDir;
    }

    private void SetKeyDefinitions()
    {
        //depending on the current direction set.
        if(CurrentDirection == Direction.Front)
        {
            SetKeyFront();
        }
        else if (CurrentDirection == Direction.Left)
        {
            SetKeyLeft();
        }
        else if (CurrentDirection == Direction.Back)
        {
            SetKeyBack();
        }
        else if (CurrentDirection == Direction.Right)
        {
            SetKeyRight();
        }
    }

    private void SetKeyFront()
    {
        Towards = KeyCode.S;
        Away = KeyCode.W;
        Left = KeyCode.A;
        Right = KeyCode.D;
    }

    /// <summary>
    /// From the back every key is reversed: S now sends Away and A sends Right.
    /// </summary>
    private void SetKeyBack()
    {
        Towards = KeyCode.W;
        Away = KeyCode.S;
        Left = KeyCode.D;
        Right = KeyCode.A;
    }

    /// <summary>
    /// The side views shift the mapping a quarter turn: from the left, A is Away and W is Right.
    /// </summary>
    private void SetKeyLeft()
    {
        Towards = KeyCode.D;
        Away = KeyCode.A;
        Left = KeyCode.S;
        Right = KeyCode.W;
    }

    /// <summary>
    /// This mirrors SetKeyLeft: D is Away and S is Right.
    /// </summary>
    private void SetKeyRight()
    {
        Towards = KeyCode.A;
        Away = KeyCode.D;
        Left = KeyCode.W;
        Right = KeyCode.S;
    }

}
