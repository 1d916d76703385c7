/*
 * Moves the object back and forth on a sine wave along one chosen axis around the position it held
 * when the level started, and holds it in place while CS_Lift reports bTriggerEnter.
 */
using UnityEngine;

public class CS_UpTranslate : MonoBehaviour {

    /// <summary>
    /// Phase of the wave in degrees, kept within 0 to 360.
    /// </summary>
    private float fAngle;
    private bool bStart;
    private Vector3 Pivot;
    [SerializeField]
    private float fMaxUpDown = 1;
    [SerializeField]
    private float fSpeed = 40;

    enum Axis {Up,X,Z}
    [SerializeField]
    Axis TranslationAxis;



	void Start () {
    }
    void Update()
    {

        // The pivot is taken once, when the level starts, so the object moves about a fixed centre.
        if (CS_Lift.Instance.bLevelStarted && !bStart) {
            Pivot = gameObject.transform.position;
            bStart = true;
        }

        if (bStart && !CS_Lift.Instance.bTriggerEnter)
        {
            // fSpeed is in degrees per second, so the default 40 gives one full cycle in 9
            // seconds.
            fAngle += fSpeed * Time.deltaTime;
            if (fAngle > 360)
            {
                fAngle -= 360;
            }

            // Working in different axis at different times.
            if (TranslationAxis == Axis.Up)
            {
                // The result stays between Pivot.y minus fMaxUpDown and Pivot.y plus fMaxUpDown.
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, Pivot.y + fMaxUpDown * Mathf.Sin(fAngle * Mathf.Deg2Rad), gameObject.transform.position.z);
            }
            else if (TranslationAxis == Axis.X)
            {
                gameObject.transform.position = new Vector3(Pivot.x + fMaxUpDown * Mathf.Sin(fAngle * Mathf.Deg2Rad), gameObject.transform.position.y, gameObject.transform.position.z);
            }
            else
            {
                gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, Pivot.z + fMaxUpDown * Mathf.Sin(fAngle * Mathf.Deg2Rad));
            }

        }

    }
}
