/*
 * Trigger that, when an object carrying a CharacterController enters, plays the activation sound,
 * moves the quest marker to NewWaypointPosition, sets LeftActive on that object's WeaponController
 * and removes itself and the blade model.
 */
using UnityEngine;

public class ActivateLeftBlade : MonoBehaviour
{
    public GameObject leftBlade;
    public BladeMarker bladeMarker;
    public Transform NewWaypointPosition;
    private void OnTriggerEnter(Collider other) 
    { 
        if (other.gameObject.GetComponent<CharacterController>() != null) { 
            Debug.Log("Activate Left Blade"); 
            FindObjectOfType<AudioManager>().Play("ButtonActivate");
            bladeMarker.QuestMarkerPosition = NewWaypointPosition;
            other.gameObject.GetComponent<WeaponController>().LeftActive = true; 
            // Destroy takes effect at the end of the frame, so the blade check below still runs.
            Destroy(gameObject);
            if (leftBlade != null) {
                Destroy(leftBlade);
            }
        } 
    }
}
