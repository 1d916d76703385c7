using UnityEngine;

public class CS_Physics : MonoBehaviour {

	public GameObject PlayerPrefab; // The prefab that will be respawned.
	public bool bDie; // Whether the object will die.
	private GameObject Player; // The player so we know what to destroy.
	/// <summary>
	/// Adds up while bDie is set; set back to 0 when the player is respawned.
	/// </summary>
	private float fTime; 


	// Use this for initialization
	void Start () {
		Player = GameObject.FindWithTag ("Player"); // Finds the player with the player tag.
	}

	// Update is called once per frame
	void Update () {

		// If the wheel hits the floor at the bottom.
		if (bDie) {
			// Gives the player a rigidbody so we can manipulate it with forces.
			Player.AddComponent<Rigidbody> (); 
			// Adds to the time.
			fTime += Time.deltaTime; 
			// After 2 seconds.
			if (fTime >= 2) {
				Destroy (Player); // Destroys the player.
				// Respawns at a fixed world position, not at a spawn marker.
				Player = Instantiate (PlayerPrefab, new Vector3 (1.04f, 5.186f, -0.24f), Quaternion.identity); // Respawns the player.
				// The fall is over.
				bDie = false;
				fTime = 0;
			}
		}
	}

	void OnTriggerEnter (Collider other){
		// If the object that hits the trigger i has the tag 'Fall'
		if (other.tag == "Fall") {
			bDie = true; 
		}
	}
}
