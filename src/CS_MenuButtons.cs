using System.Collections;
using System.Collections.Generic; // For lists
using UnityEngine; // For Unity functions.
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class CS_MenuButtons : MonoBehaviour {
	//Unity Menu Code
	// This script is used for buttons and their functions.


	[SerializeField]
	private GameObject Background;

	[SerializeField]
	private GameObject Options;

	[SerializeField]
	private Slider VolumeS;

	[SerializeField]
	private GameObject[] Buttons; // The buttons that will be manipulated.

	[SerializeField]
	private Image[] Animations; // The images of the animation that will be manipulated.

	[SerializeField]
	private Image AnimBack; // The background of the animation.

	/// <summary>
	/// Indexed by button position, so at most three buttons can be in Buttons or Disappear runs
	/// past the end of this array.
	/// </summary>
	private Vector3[] CentreOfMass = new Vector3[3]
	{new Vector3( 50,-10, 0),
	 new Vector3(-50,-10, 0),
	 new Vector3( 30,-10, 0)}; // The centres of mass that will be used to effect the physics of the buttons.

	private float fFadeTime = 1;
	private bool bPlaying; // Set once Play is pressed, so a second press starts nothing more.

	void Start () {
		Background.SetActive (true); // Makes sure the background is active.
		Options.SetActive (false); // Mkaes sure the options are not active.

		// This for loop is used to make sure the alpha values are 0. 
		for (int i = 0; i < 4; i++) {
			Color FadeColour = Animations [i].color;
			FadeColour.a = 0;
			Animations [i].color = FadeColour;
        }

		AnimBack.enabled = false; // Disables the background for the animation, until the animation is active in game.
	}


	public void OnExit () {
		Application.Quit (); // Exits the game.
	}

	public void MainMenu () {

		// Loads the first scene.
		SceneManager.LoadScene (0);
	}

	public void PlayGame () {
		if (!bPlaying) {
			bPlaying = true;
			StartCoroutine(Disappear()); // Runs the disappear Coroutine.
		}
	}

	public void OptionsMenu () {
		// Background is deactivated when the options are active.
		Background.SetActive (false);
		Options.SetActive (true);
	}

	public void Back () {
		Background.SetActive (true);
		Options.SetActive (false);
	}

    void Update()
    {
		
		// Constantly updates the volume of the listener.
        Volume();
    }

    public void Volume () {
		AudioListener.volume = VolumeS.value;
	}

	IEnumerator Disappear()
	{
		// The buttons are made to go backwards continously.
		for(int i = 0; i < Buttons.Length; i++)
		{
			// Gives the rigidbody component  to make sure the buttons can be manipulated by a force.
			Buttons[i].AddComponent<Rigidbody>(); // Gives the rigid body component to the buttons
			// CentreOfMass is local to each button, so it is made a world position for AddForceAtPosition.
			Buttons[i].GetComponent<Rigidbody>().centerOfMass = CentreOfMass[i]; //Gives the buttons a centre of mass
			Buttons[i].GetComponent<Rigidbody>().AddForceAtPosition(Vector3.right * 100, Buttons[i].transform.TransformPoint(CentreOfMass[i])); //Adds a presure to the buttons.
			// Spreads the setup of the buttons over one frame each.
			yield return null;
		}

		// Waits 6 seconds.
		yield return new WaitForSeconds(6);

		StartCoroutine(FadeAnimation()); // Runs the fade animation Coroutine.


	}

	// This Coroutine will make the animation appear.
	IEnumerator FadeAnimation()
	{
		AnimBack.enabled = true; // Enables the black background
		Background.SetActive(false); // Disables both the background and Options.
		Options.SetActive(false);
		// With fFadeTime = 1 the rate is 1, so one fade takes about one second; a zero fade time
		// would give an infinite rate and skip the fade.
		float fRate = 1 / fFadeTime; // Sets the rate for 1 / the fade time.

		int iStartAlpha = 0;
		int iEndAlpha = 1;

		int j = 0;

        // Eight passes over four slides: each slide fades in on one pass and out on the next, with
        // j advancing after every odd pass.
        for (int i = 0; i < 8; i++)
        {
			float fProgress = 0;

			if (i == 0) {
				// Only played at the start.
				gameObject.GetComponent<AudioSource> ().Play ();
			}


			// While the animation slide is not visibile.
			while (fProgress < 1) {
				fProgress += fRate * Time.deltaTime; // Multiply by the delta time to make it not framerate dependent.

				// Sets the colour to an a value between (0,1)
				Color AnimColour = Animations[j].color;
				// Progress is advanced first, so the last frame reaches full or zero alpha.
				AnimColour.a = Mathf.Lerp (iStartAlpha, iEndAlpha, fProgress);
				Animations[j].color = AnimColour;


				yield return null;
			}

			// At i = 1, 3 and 5 we wait 0.5 seconds to fade into the next image.
			if ((i + 1) % 2 == 0 && i != 7) {
				// Waits half a second.
				yield return new WaitForSeconds (0.5f);

				// Plays the fade in sound once more.
				gameObject.GetComponent<AudioSource> ().Play ();

				// The next image is then what will be altered.
				j++; 
			} else {
				// Waits 3 seconds before swapping images.
				yield return new WaitForSeconds (3);
			}


            // When we flip states, we should flig the fade amounts.
            int iTemp = iStartAlpha;
            // Swapping start and end turns the next pass into the opposite fade.
            iStartAlpha = iEndAlpha;
			iEndAlpha = iTemp;
        }




		// Loads the game scene.
		SceneManager.LoadScene (1);
	}
}
