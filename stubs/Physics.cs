// Stand-in for Unity's physics on simple shapes: not Unity. Boxes are axis-aligned, a
// CharacterController is a box of its height and radius, rigidbodies move by their velocity with no
// gravity and no collision response, and queries pass through triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    // One contact: the point of the other collider nearest this one's center.
    public class Collision
    {
        public readonly Collider collider;
        readonly Vector3 point;
        public Collision(Collider collider, Vector3 point) { this.collider = collider; this.point = point; }
        public GameObject gameObject => collider.gameObject;
        /// <summary>
        /// Every index gives the same single point, unlike Unity, where the index is bounded by the
        /// contact count and each contact has its own point.
        /// </summary>
        public ContactPoint GetContact(int index) => new ContactPoint { point = point };
    }

    // A box of half size h about c, or a sphere of radius r (r < 0 for a box).
    internal struct Shape
    {
        public Vector3 c, h;
        public float r;

        public static Shape Box(Vector3 c, Vector3 h) => new Shape { c = c, h = h, r = -1 };
        public static Shape Ball(Vector3 c, float r) => new Shape { c = c, r = r };

        static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;

        // The point of the shape nearest p.
        public Vector3 Closest(Vector3 p) =>
            r >= 0 ? ((p - c).magnitude <= r ? p : c + (p - c).normalized * r)
            : new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));

        public float Distance(Vector3 p) => (p - Closest(p)).magnitude;

        // Touching counts as overlapping.
        public bool Overlaps(Shape o) =>
            r >= 0 ? o.Distance(c) <= r
            : o.r >= 0 ? Distance(o.c) <= o.r
            : MathF.Abs(c.x - o.c.x) <= h.x + o.h.x && MathF.Abs(c.y - o.c.y) <= h.y + o.h.y && MathF.Abs(c.z - o.c.z) <= h.z + o.h.z;

        // Distance along the unit direction d to the surface, or -1 on a miss or with the origin inside.
        public float Ray(Vector3 o, Vector3 d)
        {
            if (r >= 0)
            {
                var oc = o - c;
                float b = Vector3.Dot(oc, d), k = oc.sqrMagnitude - r * r, disc = b * b - k;
                return k <= 0 || disc < 0 || -b - MathF.Sqrt(disc) < 0 ? -1 : -b - MathF.Sqrt(disc);
            }
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float oi = Axis(o, i), di = Axis(d, i), lo = Axis(c, i) - Axis(h, i), hi = Axis(c, i) + Axis(h, i);
                if (MathF.Abs(di) < 1e-8f)
                {
                    if (oi < lo || oi > hi) return -1;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return far < near || near < 0 ? -1 : near;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center;
        internal virtual Shape shape => Shape.Box(transform.position, Vector3.zero);
        internal bool live => enabled && !destroyed && gameObject.activeInHierarchy;
        internal bool dynamic => this is CharacterController || GetComponent<Rigidbody>() != null;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Shape shape => Shape.Box(transform.position + Vector3.Scale(center, transform.localScale), Vector3.Scale(size, transform.localScale) / 2);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override Shape shape => Shape.Ball(transform.position + center, radius);
    }

    public class CharacterController : Collider
    {
        public float height = 2, radius = 0.5f;
        internal override Shape shape => Shape.Box(transform.position + center, new Vector3(radius, height / 2, radius));

        // Moves by the motion, then out of every static solid box along its shallowest axis.
        public void Move(Vector3 motion)
        {
            // Only static, non-trigger box colliders push the controller out, so spheres and
            // colliders on rigidbodies or other controllers are passed through, unlike Unity's
            // controller, which they block; Move also returns no CollisionFlags here.
            transform.position += motion;
            foreach (var c in Physics.Live().Where(c => c != this && !c.isTrigger && !c.dynamic && c.shape.r < 0))
            {
                Shape a = shape, b = c.shape;
                var d = a.c - b.c;
                float x = a.h.x + b.h.x - MathF.Abs(d.x), y = a.h.y + b.h.y - MathF.Abs(d.y), z = a.h.z + b.h.z - MathF.Abs(d.z);
                if (x <= 0 || y <= 0 || z <= 0) continue;
                transform.position += x <= y && x <= z ? new Vector3(d.x < 0 ? -x : x, 0, 0)
                    : y <= z ? new Vector3(0, d.y < 0 ? -y : y, 0) : new Vector3(0, 0, d.z < 0 ? -z : z);
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool freezeRotation;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            velocity += mode == ForceMode.Force ? force * (Time.deltaTime / mass)
                : mode == ForceMode.Acceleration ? force * Time.deltaTime
                : mode == ForceMode.Impulse ? force / mass : force;

        // Pushes away from position, weaker with distance, nothing beyond radius.
        public void AddExplosionForce(float explosionForce, Vector3 position, float radius)
        {
            // A radius of 0 reaches only a body sitting exactly at the position, unlike Unity,
            // where 0 applies the full force at any distance.
            var d = transform.position - position;
            if (d.magnitude <= radius) AddForce(d.normalized * (explosionForce * (1 - d.magnitude / radius)));
        }

        public void Sleep() => velocity = Vector3.zero;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        internal static Collider[] Live() => Engine.components.OfType<Collider>().Where(c => c.live).ToArray();

        static IEnumerable<Collider> Query(int layerMask) =>
            Live().Where(c => !c.isTrigger && (layerMask & (1 << c.gameObject.layer)) != 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            hitInfo = default;
            var d = direction.normalized;
            foreach (var c in Query(layerMask))
            {
                float t = c.shape.Ray(origin, d);
                if (t >= 0 && t <= maxDistance && (hitInfo.collider == null || t < hitInfo.distance))
                    hitInfo = new RaycastHit { point = origin + d * t, distance = t, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = -1) =>
            Query(layerMask).Any(c => Shape.Ball(position, radius).Overlaps(c.shape));

        // The box is taken as axis-aligned; orientation is not applied.
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = -1) =>
            Query(layerMask).Any(c => Shape.Box(center, halfExtents).Overlaps(c.shape));

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) =>
            Query(layerMask).Where(c => Shape.Ball(position, radius).Overlaps(c.shape)).ToArray();

        // Once a frame: bodies move, then contacts that begin or end are sent to the scripts of both objects.
        internal static void Step()
        {
            foreach (var rb in Engine.components.OfType<Rigidbody>().Where(rb => !rb.destroyed && rb.gameObject.activeInHierarchy).ToArray())
                rb.transform.position += rb.velocity * Time.deltaTime;
            var all = Live();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if (all[i].gameObject != all[j].gameObject && (all[i].dynamic || all[j].dynamic) && all[i].shape.Overlaps(all[j].shape))
                        now.Add((all[i], all[j]));
            var before = contacts;
            contacts = now;
            foreach (var p in now.Where(p => !before.Contains(p))) Contact(p.Item1, p.Item2, true);
            // Only Enter and Exit messages are sent, unlike Unity, which also sends
            // OnCollisionStay and OnTriggerStay while contacts last.
            foreach (var p in before.Where(p => !now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed)) Contact(p.Item1, p.Item2, false);
        }

        static void Contact(Collider a, Collider b, bool enter)
        {
            if (a.isTrigger || b.isTrigger)
            {
                // A trigger contact that ends is dropped, so OnTriggerExit is never sent, unlike
                // Unity.
                if (!enter) return;
                Tell(a, "OnTriggerEnter", b);
                Tell(b, "OnTriggerEnter", a);
            }
            else if (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null)
            {
                var message = enter ? "OnCollisionEnter" : "OnCollisionExit";
                Tell(a, message, new Collision(b, b.shape.Closest(a.shape.c)));
                Tell(b, message, new Collision(a, a.shape.Closest(b.shape.c)));
            }
        }

        static void Tell(Collider c, string message, object argument)
        {
            foreach (var b in c.gameObject.components.OfType<MonoBehaviour>().ToArray())
                if (b.awoken && !b.destroyed) b.Send(message, argument);
        }
    }
}
