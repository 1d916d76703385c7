using UnityEngine;

public class CS_ObjectiveCulling : MonoBehaviour {

    /// <summary>
    /// Set here but never read, so it has no effect on the culling.
    /// </summary>
    private bool bOnce;
	//Distance from player for wall to disable.
	private int iDistanceToCull = 15;


	// Array of walls.
	private GameObject[] walls;

	//Child objects, maily text for signs.
	private MeshRenderer[] wallChildren;

    void Start()
    {
        // Sets the bool to true
        bOnce = true;
        // Finds all game objects with tag 'Walls' so we can disable them from the start.
        walls = GameObject.FindGameObjectsWithTag("Walls");
    }

    // Update is called once per frame
    void Update () {

        // If the player doesn't want to start the game yet, finds the walls again.
        if (!CS_Lift.Instance.bDoOnce) {
            // The wall list is searched again every frame until the lift sets bDoOnce and again
            // while the level runs, so walls created or removed later are picked up.
            walls = GameObject.FindGameObjectsWithTag("Walls");
        }
        // If the player starts game
        else if (CS_Lift.Instance.bLevelStarted) {

            // Finds the walls of the level.
            walls = GameObject.FindGameObjectsWithTag("Walls");
        }
        // If player is back in the menu, resets the bool.
        else if (CS_Lift.Instance.bDoOnce) {
            bOnce = true;
        }

        // Makes sure that the walls are found.
        if (walls.Length == 0) {
			// Finds all game objects with tag 'Walls' so we can disable ones long away.
			walls = GameObject.FindGameObjectsWithTag ("Walls");
		}

		// For the amount of walls,
		for (int i = 0; i < walls.Length; i++) {

			// Find a child object for each wall.
			wallChildren = walls [i].GetComponentsInChildren<MeshRenderer> ();

			// If the player is closer than a certain distance away from object.
			if (Vector3.Distance(gameObject.transform.position, walls[i].transform.position) < iDistanceToCull) {

				// If there is a mesh renderer for the wall.
				if (walls [i].GetComponent<MeshRenderer> ()) {
					// Disable the meshes for the wall.
					walls [i].GetComponent<MeshRenderer> ().enabled = false;
				}

				// For the amount of child objects found, disable objects.
				for (int j = 0; j < wallChildren.Length; j++) {
					// Skips renderers that were destroyed since the search.
					if (wallChildren [j]) {
						wallChildren [j].enabled = false;
					}
				}

			}
			// If the palyer is not close enough.
			else {
				// Enable the meshes.
				if (walls [i].GetComponent<MeshRenderer> ()) {
					walls [i].GetComponent<MeshRenderer> ().enabled = true;
				}

				// Enable all of the children objects.
				for (int j = 0; j < wallChildren.Length; j++) {
					if (wallChildren [j]) {
						wallChildren [j].enabled = true;
					}
				}
			}
		}




	}
}
