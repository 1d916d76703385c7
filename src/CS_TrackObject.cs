using UnityEngine;

public class CS_TrackObject : MonoBehaviour {

    [SerializeField]
    private GameObject TrackObject; // The object we would be tracking, in this case an effect.
    [SerializeField]
    private Vector3 Offset; // An offset value so the effect is not on the wheel.

	void Start () {
		
	}

	// Update is called once per frame
	void Update () {

		// The Effect is the screen space so, we use the camera to find where the effect should be based off the position of the wheel.
		gameObject.transform.position = Camera.main.WorldToScreenPoint (TrackObject.transform.position)+Offset;
	}
}
