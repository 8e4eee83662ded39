/*
 * Remembers the object last touched and the first contact point of that collision, and clears the
 * object when contact ends. KnockBack pushes every Rigidbody within radius away from this object's
 * position.
 */
using UnityEngine;

public class HitDetection : MonoBehaviour
{
    public GameObject Object;
    public Vector3 Point;
    public float expForce;
    public float radius;

    private void OnCollisionEnter(Collision collision)
    {
        Object = collision.gameObject;
        Point = collision.GetContact(0).point;
    }

    private void OnCollisionExit(Collision collision) {
        // Any exiting body clears Object, even if it was not the one last recorded.
        Object = null;
    }

    private void KnockBack()
    {
        Collider[] colliders = Physics.OverlapSphere(transform.position,radius);

        foreach(Collider near in colliders)
        {
            Rigidbody rb = near.GetComponent<Rigidbody>();
            if(rb != null)
            {
                // AddExplosionForce weakens with distance from the centre and reaches zero at
                // radius.
                rb.AddExplosionForce(expForce, transform.position, radius);
            }
        }
    }
}
