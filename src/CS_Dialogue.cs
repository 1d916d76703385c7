using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Types out DialogueString[0] one letter at a time, waits for a click, clears the text, then
/// starts the same string again.
/// </summary>
[RequireComponent(typeof(Text))]
public class CS_Dialogue : MonoBehaviour
{
    public bool bIsTrigger;
    private Text TextComponent;
    public string[] DialogueString;
    private float fDelay;
    private float fRateMultiplier; // Used for revealing the string whilst the mouse button is pressed.
    private bool bIsStringBeingRevealed;
    
    private void Start()
    {
        TextComponent = gameObject.GetComponent<Text>();
        TextComponent.text = string.Empty;
        fRateMultiplier = 0.15f;
        bIsStringBeingRevealed = false;
        fDelay = 0.01f;
    }

    private void Update()
    {
        if (!bIsStringBeingRevealed)
        {
            bIsStringBeingRevealed = true;
            // Only the first entry is ever shown, so the array needs at least one.
            StartCoroutine(DisplayString(DialogueString[0]));
        }
    }

    private IEnumerator DisplayString(string sStringToDisplay)
    {
        int iLength = sStringToDisplay.Length;
        int iCurrentCharIndex = 0;
        TextComponent.text = string.Empty; // Set to an empty string. Might have an intro string to set it to
        gameObject.GetComponent<AudioSource>().Play(); // Play the Computer Sound

        while (iCurrentCharIndex < iLength)
        {
            TextComponent.text += sStringToDisplay[iCurrentCharIndex]; // This appends (adds) the string with the next letter.
            iCurrentCharIndex++;

            // There is no wait after the last letter.
            if (iCurrentCharIndex < iLength)
            {
                // Here we are checking if the user has the left mouse button pressed. If they do, increase the speed as we want them to press it to skip the text.
                if (Input.GetMouseButton(0)) 
                {
                    // With the button held this is 0.01 * 0.15 = 0.0015 seconds per letter instead
                    // of 0.01.
                    yield return new WaitForSeconds(fDelay * fRateMultiplier);
                }
                else
                {
                    yield return new WaitForSeconds(fDelay);
                }
            }
            else
            {
                break;
            }
        }

        gameObject.GetComponent<AudioSource>().Stop(); // Stop the computer sound.

        while (true)
        {
            // Needs a fresh press; holding the button down from the reveal does not dismiss the
            // text.
            if (Input.GetMouseButtonDown(0)) // When the user presses the left mouse button.
            {
                break;
            }
            yield return 0;
        }

        // Clearing the flag lets Update restart the reveal on the next frame.
        bIsStringBeingRevealed = false;
        TextComponent.text = string.Empty;
    }
}
