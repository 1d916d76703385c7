using UnityEngine;

/// <summary>
/// Shakes the camera about its resting position while Shake keeps being called, then puts it back
/// exactly where it rested.
/// </summary>
public class CS_CameraShake : MonoBehaviour
{
    private static CS_CameraShake instance;
    private Vector3 v3RestPosition;
    private float fShakeDistance;
    private float fShakeTimeLeft;

    /// <summary>
    /// Found lazily on first use, like CS_Lift.Instance.
    /// </summary>
    public static CS_CameraShake Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<CS_CameraShake>();
            }
            return instance;
        }
    }

    /// <summary>
    /// Keeps the camera shaking up to fDistance from its rest for fDuration seconds after this call.
    /// </summary>
    public void Shake(float fDistance, float fDuration)
    {
        // The rest is taken only when a new shake begins, never from a shaken position.
        if (fShakeTimeLeft <= 0.0f)
        {
            v3RestPosition = gameObject.transform.position;
        }
        fShakeDistance = fDistance;
        fShakeTimeLeft = fDuration;
    }

    private void Update()
    {
        if (fShakeTimeLeft > 0.0f)
        {
            fShakeTimeLeft -= Time.deltaTime;
            gameObject.transform.position = v3RestPosition;

            if (fShakeTimeLeft > 0.0f)
            {
                gameObject.transform.position += new Vector3(Random.Range(-fShakeDistance, fShakeDistance), Random.Range(-fShakeDistance, fShakeDistance), Random.Range(-fShakeDistance, fShakeDistance));
            }
        }
    }
}
