using UnityEngine;

public class CS_Restart : MonoBehaviour {


	private Vector3 RespawnPoint; // The vector3 position that the ball respawns at.
	private Vector3 BuildingRespawnPoint; // The vector3 position that the building respawns at.
	private GameObject Building; // The gameobject for the building.
	private bool bFade; // Bool for whether the spiral of death is started. (Enables update code)
	private bool bStart; // When the level in game is activated.
	private Vector3 Pivot; // The Pivot for the transform.

    /// <summary>
    /// Cached on first use through Instance; null again if the object is destroyed, then searched
    /// for on the next access.
    /// </summary>
    private static CS_Restart instance; // The script instance so that we can get variables from this script anywhere.
	private int iFadeTime = 1; // The speed at which the building replaces.
	private float fMaxUpDown = 3; // The max amount the building moves up and down.
	private float fSpeed = 100; // The speed at which the building moves.
	private float fAngle = 180; // The angle that the sine wave fades on.
	public bool bStartSearching; // Bool that enables gameobject search code.
	private bool bDoOnceb = true; // Bool to make sure our code is done once.
	private bool bDoOnce = true; // Bool to make sure our code is done once.
	/// <summary>
	/// World Y the building is placed at when it is swapped back in, before the sine motion moves
	/// it.
	/// </summary>
	private float fFallBackValue = -17.2f; // The height we would like the objec to be at before the effect.


	public static CS_Restart Instance 
	{
		// We should have an instance so that we can access the variables.
		get
		{
			if (instance == null)
				instance = FindObjectOfType<CS_Restart>();
			return instance;
		}
	}

	// Update is called once per frame
	void Update () {


        // As soon as game hits, take these values.
        if (CS_Lift.Instance.bInGame && bDoOnceb) {

            // Finds game objects for Respawn.
            RespawnPoint = GameObject.FindWithTag("PSpawn").transform.position;
            BuildingRespawnPoint = GameObject.FindWithTag("BSpawn").transform.position;
            Building = GameObject.FindWithTag("Building");
            // Finds the building pivot.
            if (Building) {
                Pivot = Building.transform.position;
            }

			// Stops the code unil game starts again.
            bDoOnceb = false;
        }

		// Constantly looks for the building after game is started.
        if (!Building) {
            // Refound every frame while missing, for example after the building was destroyed.
            Building = GameObject.FindWithTag("Building");
        }

		// If the building is being replced.
		if (bFade) {
            ReplaceBuilding();
        }
    }

	void OnTriggerEnter (Collider other){
		// If the object colliding is the player and the level is not completed.
		if (other.tag == "Player" && !CS_Lift.Instance.bTriggerEnter) {
			// Respawn the player.
			other.transform.position = RespawnPoint; 
			// Replace the building;
			bFade = true;
		}
	}

	/// <summary>
	/// Angle runs from 180 to 360 at 100 degrees a second, about 1.8 seconds. Sine goes from 0 down
	/// to -1 at 270 and back to 0, so the building dips fMaxUpDown (3) below the pivot and returns.
	/// </summary>
	void ReplaceBuilding () {

		// The building is moved using a sine wave.
		fAngle += fSpeed * Time.deltaTime;



		// If the angle is too far back, once it goes past full circle it is reset to 180.
		if (fAngle > 360) {
			// Back to 180, the start, so the next respawn plays the same dip; bDoOnce is set again
			// for that next pass.
			fAngle -= 180;
			bFade = false;
            bDoOnce = true;
		}

        // At the lowest point (270) the building is moved once, so the swap happens at the bottom
        // of the dip.
        if (fAngle >= 270 && bDoOnce)
        {

            bDoOnce = false;

            // Sets the building in the new position.
            if (Building)
            {
                Building.transform.position = new Vector3(BuildingRespawnPoint.x, fFallBackValue, BuildingRespawnPoint.z);

                // Enable calling gameobjects again.
                if (bStartSearching)
                {
                    // Only after CS_ShowObject sets bStartSearching is the spawn lookup in Update
                    // run again.
                    bDoOnceb = true;
                    bStartSearching = false;
                }

            }


        }

        // The building is then moved down and up.
        if (Building) {
            // Overwrites the Y set just above on the same frame, so only X and Z of the respawn
            // point stay.
            Building.transform.position = new Vector3(Building.transform.position.x, Pivot.y + fMaxUpDown * Mathf.Sin(fAngle * Mathf.Deg2Rad), Building.transform.position.z);
        }

        
    }
}
