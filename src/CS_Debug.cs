/*
 * Logs every key pressed each frame by testing each KeyCode value with GetKeyDown. Start does
 * nothing.
 */
using UnityEngine;

public class CS_Debug : MonoBehaviour
{
    private void Start()
    {

    }
    private void Update()
    {
        foreach (KeyCode keyCode in System.Enum.GetValues(typeof(KeyCode)))
        {
            if (Input.GetKeyDown(keyCode))
            {
                Debug.Log("KeyCode down: " + keyCode);
            }
        }
    }
}
