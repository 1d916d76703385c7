using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CS_TranslatePlatform : MonoBehaviour {

    private enum Axis {x,y,z}
    [SerializeField]
    private Axis TranslationAxis;
    [SerializeField]
    private float fAxisValue;
    private Vector3 v3StartPos;
    private bool bLeft;
    private Vector3 v3DesiredPosition;
    private bool bDoOnce;


	void Start () {
        // For the bool.
        bDoOnce = true;
	}


	/// <summary>
	/// A time of zero gives an infinite rate and jumps straight to endPos. The last step can go
	/// past 1, and Lerp clamps it.
	/// </summary>
	IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time)
    {
	
		// Moves the transform from the start to the end position over the given time.
        float i = 0.0f;
        float rate = 1.0f / time;
        while (i < 1.0f)
        {
            i += Time.deltaTime * rate;
            thisTransform.position = Vector3.Lerp(startPos, endPos, i);
            yield return null;
        }
    }

    void Update()
    {

        if (bDoOnce && CS_Lift.Instance.bLevelStarted) {
            // The start is taken once, when the level starts.
            bDoOnce = false;
            v3StartPos = gameObject.transform.position;
            v3DesiredPosition = v3StartPos;

            // The desired position is the start moved by fAxisValue along the chosen x, y or z axis.
            if (TranslationAxis == Axis.x)
            {
                v3DesiredPosition.x += fAxisValue;
            }
            else if (TranslationAxis == Axis.y)
            {
                v3DesiredPosition.y += fAxisValue;
            }
            else if (TranslationAxis == Axis.z)
            {
                v3DesiredPosition.z += fAxisValue;
            }

            StartCoroutine(MoveBackAndForth());
        }

    }

    IEnumerator MoveBackAndForth()
    {
        // Moves the transform to the desired position and back to the start position, one move
        // after the other, again and again.
        while (true)
        {
            yield return StartCoroutine(MoveObject(transform, v3StartPos, v3DesiredPosition, 3f));
            yield return StartCoroutine(MoveObject(transform, v3DesiredPosition, v3StartPos, 3f));
        }
    }

    }
