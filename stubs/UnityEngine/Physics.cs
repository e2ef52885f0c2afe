// Stand-in for Unity's physics: box colliders, bodies moved by gravity and their velocity and pushed out of each other,
// raycasts, overlaps and contact messages.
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
        /// <summary>
        /// The box is axis-aligned, centred on the transform's position and sized by its lossy
        /// scale, so rotation is ignored; Unity's colliders turn with their transform and have
        /// their own size and centre.
        /// </summary>
        internal Vector3 Min { get { return transform.position - transform.lossyScale / 2; } }
        internal Vector3 Max { get { return transform.position + transform.lossyScale / 2; } }

        // Inside the box grown by slack (shrunk by a negative one).
        internal bool Holds(Vector3 p, float slack)
        {
            Vector3 min = Min - Vector3.one * slack, max = Max + Vector3.one * slack;
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic;
        public bool useGravity = true;

        // A body on an unbroken FixedJoint stays put, as a static one.
        internal bool Moves { get { return !isKinematic && GetComponent<FixedJoint>() == null; } }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) force = force / mass;
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force = force * Time.fixedDeltaTime;
            velocity = velocity + force;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            // The position is ignored, so the body never spins; Unity also adds torque when the
            // force is applied off the centre of mass.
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
        internal const float Slack = 1e-4f;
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
                // A ray that starts inside a box, or on its surface and does not go into it, does not hit it.
                if (c.Holds(origin, -Slack) || (c.Holds(origin, Slack) && !c.Holds(origin + dir * 2 * Slack, -Slack / 2))) continue;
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

        // Boxes within slack of each other touch.
        static bool Overlap(Collider a, Collider b, float slack)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x + slack && bmin.x < amax.x + slack && amin.y < bmax.y + slack && bmin.y < amax.y + slack
                && amin.z < bmax.z + slack && bmin.z < amax.z + slack;
        }

        internal static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
                if (body.Moves)
                {
                    if (body.useGravity) body.velocity += Vector3.down * 9.81f * Time.fixedDeltaTime;
                    body.transform.position += body.velocity * Time.fixedDeltaTime;
                }
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if ((ra == null && rb == null) || ra == rb || !Overlap(a, b, trigger ? 0 : Slack)) continue;
                    now.Add((a, b));
                    bool first = !touching.Contains((a, b));
                    if (trigger)
                    {
                        if (first) Trigger("OnTriggerEnter", a, b);
                        Trigger("OnTriggerStay", a, b);
                    }
                    else if (first)
                    {
                        // Only OnCollisionEnter is sent, and its contact point is the midpoint of
                        // the two centres; Unity also sends OnCollisionStay and OnCollisionExit
                        // and gives points on the surfaces.
                        Vector3 point = (a.transform.position + b.transform.position) / 2;
                        Collide(a, b, point);
                        Collide(b, a, point);
                    }
                }
            foreach ((Collider a, Collider b) in now)
                if (a && b && a.enabled && b.enabled && !a.isTrigger && !b.isTrigger) PushApart(a, b);
            foreach ((Collider a, Collider b) in touching)
                if (!now.Contains((a, b)) && a && b && a.enabled && b.enabled) Trigger("OnTriggerExit", a, b);
            touching = now;
        }

        // Moves the bodies apart along the axis of least overlap, sharing the move by mass; along that axis a body
        // loses the velocity it had into the other, and two moving bodies go on together.
        static void PushApart(Collider a, Collider b)
        {
            Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
            float ma = ra != null && ra.Moves ? ra.mass : 0, mb = rb != null && rb.Moves ? rb.mass : 0;
            if (ma + mb == 0) return;
            float[] amin = Axes(a.Min), amax = Axes(a.Max), bmin = Axes(b.Min), bmax = Axes(b.Max);
            int axis = 0;
            float depth = float.PositiveInfinity, sign = 1;
            for (int i = 0; i < 3; i++)
            {
                float up = bmax[i] - amin[i], down = amax[i] - bmin[i];
                if (Math.Min(up, down) < depth)
                {
                    depth = Math.Min(up, down);
                    axis = i;
                    sign = up < down ? 1 : -1;
                }
            }
            if (depth <= 0) return;
            Vector3 n = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
            float va = ma > 0 ? Vector3.Dot(ra.velocity, n) : 0, vb = mb > 0 ? Vector3.Dot(rb.velocity, n) : 0;
            float together = ma > 0 && mb > 0 ? (ma * va + mb * vb) / (ma + mb) : 0;
            if (ma > 0)
            {
                ra.transform.position += n * depth * (mb > 0 ? mb / (ma + mb) : 1);
                if (va < vb) ra.velocity += n * (together - va);
            }
            if (mb > 0)
            {
                rb.transform.position -= n * depth * (ma > 0 ? ma / (ma + mb) : 1);
                if (va < vb) rb.velocity += n * (together - vb);
            }
        }

        static float[] Axes(Vector3 v) { return new[] { v.x, v.y, v.z }; }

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
            // The joint is removed without the OnJointBreak message that Unity sends when a joint
            // breaks.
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
