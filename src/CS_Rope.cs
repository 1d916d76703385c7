using UnityEngine;


[RequireComponent (typeof(LineRenderer))]
[ExecuteInEditMode]
public class CS_Rope : MonoBehaviour {

	// This code is used for ropes. The rope is a drawn line renderer.

	private LineRenderer Line; // A line renderer that is assigned.
	[SerializeField]
	private Transform EndTransorm; // The Transform for the end point using the LineRenderer.
	/// <summary>
	/// Runs from this object to the end transform.
	/// </summary>
	private Vector3 vDirection; // The direction allocated to the insertion point.
	/// <summary>
	/// Sags along gravity, so the rope hangs toward whatever Physics.gravity points to.
	/// </summary>
	private Vector3 vSagDir; // The rope sag direction.
	[SerializeField]
	private int iNumOfPointsOnLine = 10; // The number of points along the line.
	[SerializeField]
	private float fDropAmplitude = 1; // The amplitude for the sin wave.
	[SerializeField]
	private float fSwayMultiplier = 1; // This values come from experimentation to create the rope likeliness for sway.
	[SerializeField]
	private float fSwayXMultiplier = 1;
	[SerializeField]
	private float fSwayYMultiplier = .5f;
	[SerializeField]
	private float fSwayFrequency = 1; // The frequency at which the rope sways.

	private float fSwayValue; // The sway value that is charged in the update method.

	void Start () {
		Line = GetComponent<LineRenderer> (); // Gets the line renderer
		Line.positionCount = iNumOfPointsOnLine; // Changes the amount of points on the line renderer.

		// Finds the sag direction using gravity.
		vSagDir = Physics.gravity.normalized;

		// Gives the sway value a random beginning value.
		fSwayValue = Random.Range (0.0f, 3.14f);

	}

	void Update () {
		Animate ();
	}

	//Used to create the rope shape.
	void Animate () {

		// If there is no Transform for the end point, give an error.
		if (!EndTransorm) {
			// Logs every frame while unset; the old vDirection (zero at first) is still used
			// below.
			Debug.LogError ("No Endpoint Transform assigned to" + gameObject.name);
		} else {
			// Gets the direction.
			vDirection = EndTransorm.position - transform.position;
			// Changes the direction that the rope points.
			transform.forward = vDirection.normalized;
		}

		// Creates a beginning value for the sway.
		fSwayValue += fSwayFrequency * Time.deltaTime;
		// If the value get's to large.
		if (fSwayValue > 2 * 3.14159f) {
			// Resets it to zero.
			fSwayValue = 0;
		}
		// If the value get's to low.
		if (fSwayValue < 0) {
			// Resets it to the max, 2 * pi.
			fSwayValue = 2 * 3.14159f;
		}

		// Applied every frame too, so a point count changed after Start reaches the line renderer.
		Line.positionCount = iNumOfPointsOnLine;
		// for a set amount of points in the line renderer.
		for (int i = 0; i < iNumOfPointsOnLine; i++) {
			// Finds a value from 0 to 1 at which the line renderer exists. This is a percentage value
			float fValue = (float)i / (iNumOfPointsOnLine - 1);
			// Creates a sin wave along a set degree value which is pi
			float fArcValue = Mathf.Sin (fValue * 3.14159f);

			// calculates the direction using the percent value along the line.
			Vector3 vDir = vDirection * fValue;

			// Calculates the sag value based off a direction determined from gravity.
			Vector3 vSag = vSagDir * fDropAmplitude;

			// Sets the sway direction using two sin waves that change with framerate.
			Vector3 vSwayDir = fSwayMultiplier *
			                   transform.TransformDirection( // The sway direction is transformed along a 3D axis.
				new Vector3 (Mathf.Sin (fSwayValue) * fSwayXMultiplier, // The x position is based off this sin wave.
					        Mathf.Cos (2*fSwayValue+Mathf.PI)*0.5f*fSwayYMultiplier, //The Y position is based off this sin wave.
					0)); // There is no Z sway direction, this would move the rope parallel to the ground.

			// Calculates the position using the line transform, the percent value between 0 and 1, the arc value or sin wave,
			// the sway value and the clamped sag value, requiring the wave pattern of the rope.
			Vector3 vPos = transform.position + vDir + (vSwayDir + Vector3.ClampMagnitude (vSag, fDropAmplitude)) * fArcValue;
			Line.SetPosition (i, vPos); // Sets the rope drawn position.
		}
	}
}
