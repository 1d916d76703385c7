using UnityEngine;

public class CS_ShowObject : MonoBehaviour {

	[SerializeField]
	private GameObject Dissappear; // The object that will be dissapearing.
	[SerializeField]
	private GameObject Appear; // The object that will be appearing.
	private bool bStart; // Whether the program should start pulling at game start.
	private Vector3 Pivot; // The pivot for the dissappear object.
	private Vector3 AppearPivot; // The pivot for the appear object.
	private bool bDoOnce; // To make sure our code is only ran once.
	private bool bDissappear; // Checks whether the dissappear object is dissapearing.
	private bool bAppear; // Checks whether the Appear object is appearing.
	/// <summary>
	/// Dips of up to 8 units, in sine steps of 40 degrees a second.
	/// </summary>
	private float fMaxUpDown = 8; // The max distance the object would fall.
	private float fSpeed = 40; // The speed at which the object would fall.
	private float fAngle = 160; // The angle that the sine wave would start on.


	// Use this for initialization
	void Start () {
		bDissappear = false; // Dissappear is false first.
		bAppear = false;
		bDoOnce = true; // Doone is true.
		// Pivots are taken before Appear is hidden and Dissappear moves, so both hold the placed
		// positions.
		AppearPivot = Appear.transform.position; // Sets the appear pivot.
		Appear.SetActive (false); // Sets the appear object to false first.
		Pivot = Dissappear.transform.position; // Sets the pivot.
	}

	// Update is called once per frame
	void Update () {

		// While the object is dissappearing and the code has only been done once.
		if (bDissappear && bDoOnce) {
			// Add the speed to the angle.
			fAngle += fSpeed * Time.deltaTime;
			// When to the angle gets to a certain point, Disable the dissappear object.
			if (fAngle > 270) {
				bDissappear = false;
				bAppear = true; // Activate the appear object, so we know the falling sequence has finished.
				Destroy (Dissappear); // Destroys the object.
				Appear.SetActive (true); // Enables the appearing object.
				// Restarts the angle for the rise; sine from 0 to 90 raises Appear up to 8 above
				// its pivot.
				fAngle = 0; // Resets the angle.
				bDoOnce = false; // The doone is false so it doesn't activate again.
			}

			// Moves the object away with a sine wave.
			if (Dissappear) {
				Dissappear.transform.position = new Vector3 (Dissappear.transform.position.x, Pivot.y + fMaxUpDown * Mathf.Sin (fAngle * Mathf.Deg2Rad), Dissappear.transform.position.z);
			}


		}

		// If the appear object is appearing.
		if (bAppear) {
			// Add the speed to the angle.
			fAngle += fSpeed * Time.deltaTime;

			// At a certain angle.
			if (fAngle > 180) {
				bAppear = false; // The appear bool is turned to false.
				// Appear is placed at the old object's pivot, not its own.
				Appear.transform.position = Pivot; // The appear object is given it's correct position.
				// Makes CS_Restart search its spawn points and building again.
				CS_Restart.Instance.bStartSearching = true; // Enables the search bool so that objects can be found once more.
			}

			// The appear object is raised using a sine wave, until the rise has ended above.
			if (bAppear) {
				Appear.transform.position = new Vector3 (Appear.transform.position.x, AppearPivot.y + fMaxUpDown * Mathf.Sin (fAngle * Mathf.Deg2Rad), Appear.transform.position.z);
			}

			// When the appear object reaches it's own pivot.
			if (Appear.transform.position.y >= Pivot.y) {
				bAppear = false;
				Appear.transform.position = Pivot;
				CS_Restart.Instance.bStartSearching = true; // Enables the search bool so that objects can be found once more.
			}
		}
	}

	void OnTriggerEnter (Collider other){
		// Enables the dissappear bool.
		if (other.tag == "Player") {
			bDissappear = true;
		}
	}


}
