/*
 * A floor button that the player steps on. Once the player enters its trigger, TopButton sinks
 * 0.05 per fixed step until it is at or below y 4.05. It then hides and starts one of two actions,
 * chosen by Function. OpenBridge swings Bridge about Pivot until it has turned fFullOpenAngle
 * degrees, playing the bridge sound once. ButtonAppear raises ButtonPlatFormToShow from 3 units
 * below its scene position along a sine curve.
 */
using UnityEngine;

public class CS_Button : MonoBehaviour
{
    private enum ButtonFunctionName
    {
        OpenDrawBridge,
        ButtonAppear
    }

    /// <summary>
    /// Progress of the platform rise in degrees; ButtonAppear feeds it into a sine.
    /// </summary>
    private float fAngleB;
    /// <summary>
    /// Height of the rise: the platform starts 3 below v3Start, and at sin(90°) = 1 it comes back
    /// up to that height.
    /// </summary>
    private float fMaxUpDown = 3.0f;
    private float fSpeedB = 40.0f;
    private bool bStart;
    private Vector3 v3Start;
    /// <summary>
    /// Total degrees the bridge has turned so far.
    /// </summary>
    private float fAngle;
    private bool bDoOnce = true;
    private float fFallBackValue = -17.2f;
    private Color ButtonColour;
    private Color ButtonChildColour;
    private bool bStartBridge;
    private bool bStartButton;
    private bool bPlayOnce;
    /// <summary>
    /// Degrees per second, shared by the bridge swing and the platform angle.
    /// </summary>
    private float fSpeed = 20.0f;
    private bool bDoOnceB;
    private bool bIsCollided;
    private bool bIsPressed;
    private float fFullOpenAngle = 83.0f;

    [SerializeField]
    private ButtonFunctionName Function;

    [SerializeField]
    private bool bIsRotated;

    [SerializeField]
    private bool bMirrored;

    [SerializeField]
    private GameObject Bridge;

    [SerializeField]
    private GameObject Pivot;

    [SerializeField]
    private GameObject ButtonPlatFormToShow;

    [SerializeField]
    private GameObject TopButton;

    private void Start()
    {
        bIsCollided = false;
        bStartBridge = false;
        bDoOnceB = true;
        bPlayOnce = true;
        bStartButton = false;

        // The platform stays hidden until the button fires, and its scene position is kept as the
        // height it rises back to.
        if (ButtonPlatFormToShow)
        {
            ButtonPlatFormToShow.SetActive(false);
            v3Start = ButtonPlatFormToShow.transform.position;
        }
        
    }

    private void FixedUpdate()
    {
        // Checking activeSelf makes the press fire only once, because TopButton is hidden once it
        // has fired.
        if (bIsCollided && TopButton.activeSelf)
        {
            TopButton.transform.position = new Vector3(TopButton.transform.position.x, TopButton.transform.position.y - 0.05f, TopButton.transform.position.z);

            // 4.05 is a world height. Firing also needs the bridge to have turned less than 80
            // degrees.
            if (TopButton.transform.position.y <= 4.05f && fAngle < 80.0f)
            {
                if (Function == ButtonFunctionName.OpenDrawBridge)
                {
                    bStartBridge = true;
                }
                else if (Function == ButtonFunctionName.ButtonAppear)
                {
                    bStartButton = true;
                }

                // Without clearing these, the button would keep sinking and would restart its
                // action on every step.
                bIsCollided = false;
                TopButton.SetActive(false);
            }
        }

        // bStartBridge is never cleared, so OpenBridge runs every step after this; it stops
        // turning by itself once the angle passes the limit.
        if (bStartBridge)
        {
            OpenBridge();
        }

        if (bStartButton)
        {
            ButtonAppear();
        }

    }
    
    private void OnTriggerEnter(Collider other) // Using Trigger because these objects are invisible and move through the player.
    {
        Debug.Log("Trigger)");
        if (other.tag == "Player")
        {
            bIsCollided = true;
        }
    }

    private void OpenBridge()
    {
        // Because the test is <=, the last step can push fAngle a little past 83. At 20°/s with a
        // 0.02 s fixed step, each step turns 0.4°, so a full opening takes about 4.2 s.
        if(fAngle <= fFullOpenAngle)
        {
            if (bPlayOnce)
            {
                Bridge.GetComponent<AudioSource>().Play();
                bPlayOnce = false;
            }
            // bIsRotated takes priority over bMirrored when both are set.
            if (bIsRotated)
            {
                Bridge.transform.RotateAround(Pivot.transform.position, Vector3.forward, fSpeed * Time.deltaTime);
            }
            else if (bMirrored)
            {
                Bridge.transform.RotateAround(Pivot.transform.position, -Vector3.right, fSpeed * Time.deltaTime); // Mirror
            }
            else
            {
                Bridge.transform.RotateAround(Pivot.transform.position, Vector3.right, fSpeed * Time.deltaTime);
            }

            // fAngle grows by exactly the amount just rotated, so it tracks the bridge's real
            // turn.
            fAngle += fSpeed * Time.deltaTime;
        }
    }

    private void ButtonAppear()
    {
        // The angle grows before it is checked, so the first call already starts above 0.
        fAngleB += fSpeed * Time.deltaTime;

        // The first call shows the platform and drops it 3 units below its start.
        if (bDoOnceB)
        {
            ButtonPlatFormToShow.SetActive(true);
            ButtonPlatFormToShow.transform.position = new Vector3(v3Start.x, v3Start.y - 3.0f, v3Start.z);
            bDoOnceB = false;
        }
        // The flag is cleared, but the position below is still set on this call, so the final
        // height uses the angle that went past 90.
        if (fAngleB >= 90.0f)
        {
            bStartButton = false;
        }
        ButtonPlatFormToShow.transform.position = new Vector3(v3Start.x, v3Start.y - 3.0f + (fMaxUpDown * Mathf.Sin(fAngleB * Mathf.Deg2Rad)), v3Start.z);
    }

}
