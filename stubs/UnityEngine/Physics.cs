// Stand-in for Unity's physics: box colliders, bodies moved by their velocity, raycasts, overlaps and contact messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal Vector3 Min { get { return transform.position - transform.lossyScale / 2; } }
        internal Vector3 Max { get { return transform.position + transform.lossyScale / 2; } }

        internal bool Holds(Vector3 p)
        {
            Vector3 min = Min, max = Max;
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) force = force / mass;
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force = force * Time.fixedDeltaTime;
            velocity = velocity + force;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
        }
    }

    public class FixedJoint : Component
    {
        public float breakForce = float.PositiveInfinity;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Rigidbody rigidbody { get { return collider.attachedRigidbody; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Collider thisCollider;
        public Collider otherCollider;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            return Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            hitInfo = new RaycastHit { distance = float.PositiveInfinity };
            Vector3 dir = direction.normalized;
            foreach (Collider c in Colliders())
            {
                if (c.Holds(origin)) continue;
                float near = 0, far = maxDistance;
                float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z };
                Vector3 cmin = c.Min, cmax = c.Max;
                float[] min = { cmin.x, cmin.y, cmin.z }, max = { cmax.x, cmax.y, cmax.z };
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(d[i]) < 1e-8f)
                    {
                        if (o[i] < min[i] || o[i] > max[i]) near = float.PositiveInfinity;
                        continue;
                    }
                    float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < hitInfo.distance)
                    hitInfo = new RaycastHit { point = origin + dir * near, distance = near, collider = c };
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c =>
            {
                Vector3 min = c.Min, max = c.Max;
                Vector3 nearest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
                return Vector3.Distance(nearest, position) <= radius;
            }).ToArray();
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        internal static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                if (!body.isKinematic) body.transform.position += body.velocity * Time.fixedDeltaTime;
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    bool first = !touching.Contains((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (first) Trigger("OnTriggerEnter", a, b);
                        Trigger("OnTriggerStay", a, b);
                    }
                    else if (first)
                    {
                        Vector3 point = (a.transform.position + b.transform.position) / 2;
                        Collide(a, b, point);
                        Collide(b, a, point);
                    }
                }
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b)) && a && b && a.enabled && b.enabled) Trigger("OnTriggerExit", a, b);
            touching = now;
        }

        static void Trigger(string message, Collider a, Collider b)
        {
            if (!a.isTrigger && !b.isTrigger) return;
            Deliver(a, message, b);
            Deliver(b, message, a);
        }

        static void Collide(Collider self, Collider other, Vector3 point)
        {
            Rigidbody body = self.attachedRigidbody, otherBody = other.attachedRigidbody;
            FixedJoint joint = body == null ? null : body.GetComponent<FixedJoint>();
            if (joint && otherBody != null && (body.velocity - otherBody.velocity).magnitude * otherBody.mass > joint.breakForce)
                Object.Destroy(joint);
            Collision collision = new Collision { contacts = new[] { new ContactPoint { point = point, thisCollider = self, otherCollider = other } } };
            Deliver(self, "OnCollisionEnter", collision);
        }

        // A message goes to the collider's GameObject and to its body's GameObject.
        static void Deliver(Collider c, string message, object arg)
        {
            List<GameObject> targets = new List<GameObject> { c.gameObject };
            Rigidbody body = c.attachedRigidbody;
            if (body != null && body.gameObject != c.gameObject) targets.Add(body.gameObject);
            foreach (GameObject g in targets)
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                    PlayerLoop.Call(b, message, arg);
        }
    }
}
