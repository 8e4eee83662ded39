/*
 * When an object with a CharacterController enters, sets the out-of-bounds zone's respawn point to
 * ProgressionRespawn and destroys this marker, so it works only once.
 */
using UnityEngine;

public class ProgressionMarker : MonoBehaviour
{
    public OutofBoundsZone outofBoundsZone;
    public Transform ProgressionRespawn;
    private void OnTriggerEnter(Collider other) 
    { 
        Debug.Log("Player Progressed"); 
        if (other.gameObject.GetComponent<CharacterController>() != null) { 
            outofBoundsZone.RespawnPoint = ProgressionRespawn.transform;
            Destroy(gameObject);
        } 
    }
}
