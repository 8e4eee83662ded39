/*
 * Sends anything with a CharacterController that enters this trigger back to RespawnPoint, pausing
 * its PlayerController movement briefly around the teleport.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OutofBoundsZone : MonoBehaviour
{
    public Transform RespawnPoint;
    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject);
        if (other.gameObject.GetComponent<CharacterController>() != null)
        {
            StartCoroutine(Respawn(other.gameObject));
        }
    }
    private IEnumerator Respawn(GameObject _Player)
    {
        // Movement is off for a short wait on each side of the position change, so
        // PlayerController's Update does not move the body in the meantime.
        _Player.GetComponent<PlayerController>().ControllerDisabled = true;
        yield return new WaitForSeconds(0.01f);
        _Player.transform.position = RespawnPoint.transform.position;
        yield return new WaitForSeconds(0.01f);
        _Player.GetComponent<PlayerController>().ControllerDisabled = false;
    }

}
