using UnityEngine;
using UnityEngine.UI;

public class CS_Narration : MonoBehaviour
{
    public GameObject TrackObject;

	/// <summary>
	/// Added in screen pixels, because the position is a screen point.
	/// </summary>
	public Vector3 Offset;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Make the image that is parented track the object that's assigned, with an offset.
        gameObject.transform.position = Camera.main.WorldToScreenPoint(TrackObject.transform.position)+Offset;
    }
}
