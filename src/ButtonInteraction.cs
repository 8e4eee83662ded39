/*
 * Hold button: any body entering contact sets FeedbackLight to 50, plays the activate sound and
 * sets active. Any body leaving resets all three, so active follows the latest enter or exit.
 */
using UnityEngine;

public class ButtonInteraction : MonoBehaviour
{
    public bool active = false;
    public Light FeedbackLight;

    void OnCollisionEnter(Collision collision)
    {
        FeedbackLight.intensity = 50;
        Debug.Log("Button On");
        FindObjectOfType<AudioManager>().Play("ButtonActivate");
        active = true;
    }

    void OnCollisionExit(Collision collision)
    {
        FeedbackLight.intensity = 0;
        Debug.Log("Button Off");
        FindObjectOfType<AudioManager>().Play("ButtonDeactivate");
        active = false;
    }
}
