using UnityEngine;
using UnityEngine.UI;

public class CS_NarrationTrigger : MonoBehaviour {

    public GameObject Image;
    public GameObject Text;
    public CS_Dialogue Dialogue;

    void Start () {

        // Shows the image and hides the text.
        Image.SetActive(true);
        Text.SetActive(false);
	}

    void OnTriggerEnter (Collider other){
        // If the player enters the trigger.
        if (other.tag == "Player") {

            // The Text appears and the image disappears.
            Image.SetActive (false);
            Text.SetActive (true);
            // Marks the dialogue as triggered.
            Dialogue.bIsTrigger = true;
        }
    }
}
