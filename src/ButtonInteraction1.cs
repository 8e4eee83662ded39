/*
 * Toggle button: each collision entering flips active and sets the light and sound to match.
 * Leaving contact changes nothing, so one touch keeps the state until the next touch.
 */
using UnityEngine;

public class ButtonInteraction1 : MonoBehaviour
{
    public bool active = false;
    public Light FeedbackLight;

    void OnCollisionEnter(Collision collision)
    {
        active = !active;
        Debug.Log("Button Triggered");
        if (active) {
            FindObjectOfType<AudioManager>().Play("ButtonActivate");
            FeedbackLight.intensity = 50;
        }
        else
        {
            FeedbackLight.intensity = 0;
            FindObjectOfType<AudioManager>().Play("ButtonDeactivate");
        }

    }

}
