using UnityEngine;

/// <summary>
/// Moves levels past the lift. Each new level spawns below and rises to v3LevelPosition while the
/// player is pinned to the lift.
/// </summary>
public class CS_Lift : MonoBehaviour
{
    [SerializeField]
    private GameObject[] Levels;

    [SerializeField]
    private GameObject LiftPrefab;

    [SerializeField]
    private GameObject Parent;

    [SerializeField]
    private AudioSource ElevatorNoise;

    private float HouseRise = 9.0f;
    private bool bTrigger;
    public bool bDoOnce;
    public bool bLevelStarted;
    private GameObject CurrentLevel;
    private GameObject NextLevel;
    private GameObject Lift;
    private GameObject Player;
    private bool bTrigOnce;
    private Vector3 v3LevelPosition;
    private Vector3 v3LevelSpawnPosition;
    private Vector3 v3LiftPosition;
    private int iNumLevel;
    /// <summary>
    /// Both tables are indexed by iNumLevel, so iNumLevel must stay below 5 here and below
    /// Levels.Length.
    /// </summary>
    private float[] fLiftInstanceRotation = new float[] { 180.0f, -90.0f, 180.0f, -90.0f, 90.0f};
    private float[] fGameObjectRotation = new float[] { 90.0f, 270.0f, 90.0f, 180.0f, 180.0f};
    private bool bFirstLevel;
    public bool bInGame;
    private static CS_Lift instance;
    private bool bPlayOnce = true;

    public bool bTriggerEnter
    {
        get { return bTrigger; }
    }

    public int iLevelNumber
    {
        get { return iNumLevel; }
    }

    /// <summary>
    /// Found lazily on first use, so callers can reach it before this object's Start has run.
    /// </summary>
    public static CS_Lift Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CS_Lift>();
            }
            return instance;
        }
    }

    private void Start()
    {
        bInGame = false;    //For controllers
        bTrigger = false;
        bDoOnce = true;
        bTrigOnce = true;
        bFirstLevel = true;
        Player = GameObject.FindWithTag("Player");
        v3LevelPosition = new Vector3(-17.95295f, 16.2785f, 0.4579455f); // Hard Coded to solve problem with levels sinking - hopefully not too jarring
        // Levels spawn 50.1985 units below their resting height.
        v3LevelSpawnPosition = new Vector3(-17.95295f, -33.92f, 0.4579455f);
        iNumLevel = 0; // Start level?
        CurrentLevel = Instantiate(Levels[iNumLevel], v3LevelSpawnPosition, Quaternion.identity); // Spawn a normal level.
        bLevelStarted = false;
        ElevatorNoise.Play();
    }

    private void FixedUpdate()
    {
        // The player is found again once a fall has replaced it.
        if (!Player)
        {
            Player = GameObject.FindWithTag("Player");
        }

        // The intro runs every step until the house has finished rising; only after that do lift
        // rides take over.
        if(bFirstLevel)
        {
            FirstIntro();
        }
        else if (bTrigger && bTrigOnce)
        {
            // Runs once per ride: iNumLevel is advanced and the next level spawned on the first
            // step only.
            if (bDoOnce)
            {
                iNumLevel++;
                NextLevel = Instantiate(Levels[iNumLevel], v3LevelSpawnPosition, Quaternion.identity);
                bDoOnce = false;
                ElevatorNoise.Play();
            }
            // Pins the player 1.4 above the lift so it stays put while the levels move.
            Player.transform.position = Parent.transform.position + new Vector3(0.0f, 1.4f, 0.0f);
            // Both levels rise 0.05 per step, so covering the 50.1985-unit gap takes about 1004
            // steps.
            CurrentLevel.transform.position = new Vector3(CurrentLevel.transform.position.x, CurrentLevel.transform.position.y + 0.05f, CurrentLevel.transform.position.z);
            NextLevel.transform.position = new Vector3(NextLevel.transform.position.x, NextLevel.transform.position.y + 0.05f, NextLevel.transform.position.z); 
            if(NextLevel.transform.position.y >= v3LevelPosition.y) // Transition is complete
            {
                bTrigger = false; // Stop the trigger
                ElevatorNoise.Stop();
                NextLevel.transform.position = v3LevelPosition; // Set it to the exact position for levels; needs done because level trigger positioning.
                Destroy(CurrentLevel); // Destroy the old one
                CurrentLevel = Instantiate(NextLevel, NextLevel.transform.position, Quaternion.identity); // Instantiate the already moving one so a smooth transition
                Destroy(NextLevel); // Destroy the temporary one
                bTrigOnce = false; // When you enter the lift later, do the fixed update so it is smooth transition.
                v3LiftPosition = GameObject.FindWithTag("LiftPos").transform.position; // This is the parent that the lift will stay attached to as it goes down the level.
                
            }
        }

        // Set when the player leaves the lift; this builds the lift for the next ride inside the
        // new level.
        if (bLevelStarted)
        {
            Lift = Instantiate(LiftPrefab, Parent.transform.position, Quaternion.identity); // Instantiate a new lift to bring the player away with.
            Lift.transform.Rotate(new Vector3(0.0f, fLiftInstanceRotation[iNumLevel], 0.0f));
            // Parented to the level so it moves with it on the next ride.
            Lift.transform.parent = CurrentLevel.transform;
            v3LiftPosition = GameObject.FindWithTag("LiftPos").transform.position; // And it's parent lift position so that it doesn't stick to the platform.
            Parent.transform.position = v3LiftPosition; // And finally set the parent (lift tag) to the new lift position.
            // Rotate adds to the current rotation, so these values stack level after level and act
            // as increments, not absolute headings.
            Parent.transform.Rotate(new Vector3(0.0f, fGameObjectRotation[iNumLevel], 0.0f)); // So it faces the same front as the player does.
            bLevelStarted = false;
            Debug.Log("New Lift Implemented");
        }
    }

    /// <summary>
    /// Re-arms every ride flag, so each entry starts a new ride.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            bTrigger = true; // Now do the code
            bDoOnce = true;
            bTrigOnce = true;
            bLevelStarted = false;
            Debug.Log("PlayerEnteredLift");
            bInGame = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "Player")
        {
            // bInGame is true only from leaving the lift until entering it again.
            bLevelStarted = true;
            bInGame = true;
            Debug.Log("PlayerLEftLift");
        }
    }

    private void FirstIntro()
    {
        Player.transform.position = gameObject.transform.position;
        // The intro rises three times faster than later rides, so it takes about 335 steps.
        CurrentLevel.transform.position = new Vector3(CurrentLevel.transform.position.x, CurrentLevel.transform.position.y + 0.15f, CurrentLevel.transform.position.z); // Start the new level from the lift
        if(CurrentLevel.transform.position.y >= v3LevelPosition.y)
        {
            bTrigger = false;
            CurrentLevel.transform.position = v3LevelPosition;
            // Called every step from here until the house reaches HouseRise; the level is
            // re-snapped to its position each time.
            RaiseHouse();

            v3LiftPosition = GameObject.FindWithTag("LiftPos").transform.position;
        }
    }

    private void RaiseHouse()
    {
        // House is looked up by tag on every step, but its sound plays only once.
        GameObject House = GameObject.FindWithTag("House");

        if(bPlayOnce)
        {
            House.GetComponent<AudioSource>().Play();
            bPlayOnce = false;
        }
        // Called on every step of the rise.
        CS_CameraShake.Instance.Shake(0.1f, 0.6f);

        if (House)
        {
            House.transform.position = new Vector3(House.transform.position.x, House.transform.position.y + 0.05f, House.transform.position.z);
            // Clamped to exactly HouseRise; reaching it ends the intro and the elevator sound.
            if (House.transform.position.y >= HouseRise)
            {
                House.transform.position = new Vector3(House.transform.position.x, HouseRise, House.transform.position.z);
                bFirstLevel = false;
                ElevatorNoise.Stop();
            }
        }
    }
}
