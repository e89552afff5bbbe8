// Stand-in for Unity's physics (not Unity's code): box, sphere and capsule colliders as world-aligned
// bounds, raycasts against them, trigger enter/exit, rigidbodies moving by velocity and gravity, and
// a character controller that stops at solid colliders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 min, max;
        public Bounds(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
        public bool Intersects(Bounds o) { return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z; }
    }

    public class Collider : Component
    {
        internal bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; if (!value) Physics.Forget(this); } }
        public bool isTrigger;
        public Vector3 center = Vector3.zero;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        internal virtual Vector3 HalfSize { get { return Vector3.one * 0.5f; } }
        public Bounds bounds
        {
            get
            {
                // Only scale is applied to the half size, so a rotated collider keeps its
                // unrotated box; Unity's bounds grow to enclose the rotated shape.
                var s = transform.lossyScale; var h = HalfSize;
                var half = new Vector3(Math.Abs(h.x * s.x), Math.Abs(h.y * s.y), Math.Abs(h.z * s.z));
                var c = transform.TransformPoint(center);
                return new Bounds(c - half, c + half);
            }
        }
        internal bool Live { get { return !destroyed && m_Enabled && gameObject.activeInHierarchy; } }
    }
    public class BoxCollider : Collider { public Vector3 size = Vector3.one; internal override Vector3 HalfSize { get { return size * 0.5f; } } }
    public class SphereCollider : Collider { public float radius = 0.5f; internal override Vector3 HalfSize { get { return Vector3.one * radius; } } }
    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override Vector3 HalfSize { get { return new Vector3(radius, Math.Max(height / 2, radius), radius); } }
    }

    public class CharacterController : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override Vector3 HalfSize { get { return new Vector3(radius, Math.Max(height / 2, radius), radius); } }
        // Moves axis by axis; a step into a solid (non-trigger) collider is taken back.
        public void Move(Vector3 motion)
        {
            // Move returns nothing and has no step offset, slope limit or skin width here; Unity's
            // returns CollisionFlags and climbs steps up to stepOffset.
            for (int axis = 0; axis < 3; axis++)
            {
                var step = axis == 0 ? new Vector3(motion.x, 0, 0) : axis == 1 ? new Vector3(0, motion.y, 0) : new Vector3(0, 0, motion.z);
                if (step == Vector3.zero) continue;
                transform.position += step;
                if (Physics.Colliders().Any(c => c != this && !c.isTrigger && !(c is CharacterController) && c.transform.root != transform.root && c.bounds.Intersects(bounds)))
                    transform.position -= step;
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity = Vector3.zero;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;
        /// <summary>
        /// The position is ignored, so no torque or spin results; Unity's version also adds torque
        /// when the force is applied off the centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position) { if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static void Reset() { touching.Clear(); }
        internal static IEnumerable<Collider> Colliders() { return Engine.Live<Collider>().Where(c => c.m_Enabled); }

        internal static void Forget(GameObject go) { touching.RemoveWhere(p => p.Item1.gameObject == go || p.Item2.gameObject == go); }
        internal static void Forget(Collider c) { touching.RemoveWhere(p => p.Item1 == c || p.Item2 == c); }

        internal static void Step()
        {
            foreach (var rb in Engine.Live<Rigidbody>())
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * Time.fixedDeltaTime;
                // Bodies move through solid colliders and get no OnCollision messages here; Unity
                // resolves contacts between non-trigger colliders.
                rb.transform.position += rb.velocity * Time.fixedDeltaTime;
            }
            var list = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < list.Count; i++)
                for (int j = i + 1; j < list.Count; j++)
                {
                    var a = list[i]; var b = list[j];
                    // Any pair with a trigger is tested, with or without a Rigidbody; Unity sends
                    // trigger messages only when one of the pair has a Rigidbody.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            foreach (var p in now.Where(p => !touching.Contains(p)).ToList())
            {
                touching.Add(p);
                // both get it, even when the first one's handler turns itself off (a pooled bullet)
                if (!p.Item1.Live || !p.Item2.Live) continue;
                Send(p.Item1, "OnTriggerEnter", p.Item2); Send(p.Item2, "OnTriggerEnter", p.Item1);
            }
            foreach (var p in touching.Where(p => !now.Contains(p)).ToList())
            {
                touching.Remove(p);
                if (!p.Item1.Live || !p.Item2.Live) continue;
                Send(p.Item1, "OnTriggerExit", p.Item2); Send(p.Item2, "OnTriggerExit", p.Item1);
            }
        }

        static void Send(Collider to, string message, Collider other)
        {
            if (!to.Live) return;
            foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) if (b.isActiveAndEnabled) Engine.Message(b, message, other);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            // A mask of -1 includes the Ignore Raycast layer; Unity's default mask,
            // DefaultRaycastLayers, leaves that layer out.
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, -1);
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, -1); }
        // The nearest enabled collider on the layers asked for; one the ray starts inside is not hit (Unity's note on Raycast).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (var c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Slab(ray, c.bounds, out float dist, out Vector3 normal) && dist > 0 && dist <= maxDistance && dist < best)
                {
                    best = dist;
                    hitInfo = new RaycastHit { collider = c, point = ray.origin + ray.direction * dist, normal = normal };
                }
            }
            return hitInfo.collider != null;
        }

        static bool Slab(Ray ray, Bounds b, out float dist, out Vector3 normal)
        {
            float tmin = 0, tmax = float.MaxValue; normal = Vector3.zero; dist = 0;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] mn = { b.min.x, b.min.y, b.min.z }, mx = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < mn[i] || o[i] > mx[i]) return false; continue; }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                float sign = -1;
                if (t1 > t2) { var t = t1; t1 = t2; t2 = t; sign = 1; }
                if (t1 > tmin) { tmin = t1; normal = i == 0 ? new Vector3(sign, 0, 0) : i == 1 ? new Vector3(0, sign, 0) : new Vector3(0, 0, sign); }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            dist = tmin;
            return true;
        }
    }
}

namespace UnityEngine.AI
{
    using System.Linq;
    /// <summary>Walks straight to its destination at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        internal Vector3? destination;
        public bool SetDestination(Vector3 target) { destination = target; return true; }
        public void ResetPath() { destination = null; }
        internal static void StepAll()
        {
            foreach (var a in Engine.Live<NavMeshAgent>())
            {
                if (!a.enabled || a.destination == null) continue;
                var to = a.destination.Value - a.transform.position;
                float step = a.speed * Time.deltaTime;
                a.transform.position = to.magnitude <= step ? a.destination.Value : a.transform.position + to.normalized * step;
            }
        }
    }
}
