// Stand-in for Unity's physics (UnityEngine): Sphere/Box/Capsule colliders and CharacterController
// as world-space shapes, Rigidbody (velocity moves the body each fixed step; no gravity or contacts),
// RaycastHit, and Physics: Raycast/RaycastAll/OverlapSphere against those shapes and the
// OnTriggerEnter/Stay/Exit messages from shape overlaps after each FixedUpdate, headless.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }

        /// <summary>The hit rigidbody's transform, else the collider's, as in Unity.</summary>
        public Transform transform
        {
            get
            {
                var body = rigidbody;
                if (body != null)
                    return body.transform;
                return collider == null ? null : collider.transform;
            }
        }
    }

    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] bool m_IsTrigger;

        static Collider()
        {
            Physics.Register();
        }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get { return m_IsTrigger; } set { m_IsTrigger = value; } }

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        /// <summary>The world-space box around the shape.</summary>
        public abstract Bounds bounds { get; }

        /// <summary>Takes part in queries and trigger checks: enabled, on an active object.</summary>
        internal bool Live { get { return m_Enabled && !destroyed && gameObject != null && gameObject.activeInHierarchy; } }

        /// <summary>The point of the shape nearest to p (p itself when inside).</summary>
        internal abstract Vector3 Closest(Vector3 p);

        /// <summary>Where the ray enters the shape; false when it misses or starts inside.</summary>
        internal abstract bool Cast(Ray ray, out float distance, out Vector3 normal);

        internal static float MaxAbs(float a, float b) { return Math.Max(Math.Abs(a), Math.Abs(b)); }
    }

    public sealed class SphereCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }

        Vector3 WorldCenter { get { return transform.TransformPoint(m_Center); } }

        float WorldRadius
        {
            get
            {
                var s = transform.lossyScale;
                return Math.Abs(m_Radius) * MaxAbs(MaxAbs(s.x, s.y), s.z);
            }
        }

        /// <summary>
        /// Like every collider's bounds here, this box is computed even when the collider is
        /// disabled or its object is inactive. Unity gives an empty box in those cases.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(WorldCenter, Vector3.one * (2f * WorldRadius)); } }

        internal override Vector3 Closest(Vector3 p) { return Shapes.ClosestOnSphere(WorldCenter, WorldRadius, p); }

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal) { return Shapes.CastSphere(ray, WorldCenter, WorldRadius, out distance, out normal); }
    }

    /// <summary>A box turned with its transform: center and size in local space.</summary>
    public sealed class BoxCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }

        Vector3 HalfExtents
        {
            get
            {
                var s = Vector3.Scale(m_Size, transform.lossyScale) * 0.5f;
                return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            }
        }

        public override Bounds bounds { get { return Renderer.WorldBounds(transform, new Bounds(m_Center, m_Size)); } }

        internal override Vector3 Closest(Vector3 p)
        {
            var c = transform.TransformPoint(m_Center);
            var rotation = transform.rotation;
            var local = Quaternion.Inverse(rotation) * (p - c);
            var h = HalfExtents;
            var clamped = new Vector3(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y), Mathf.Clamp(local.z, -h.z, h.z));
            return c + rotation * clamped;
        }

        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            var c = transform.TransformPoint(m_Center);
            var rotation = transform.rotation;
            var inverse = Quaternion.Inverse(rotation);
            var o = inverse * (ray.origin - c);
            var d = inverse * ray.direction;
            var h = HalfExtents;
            float tMin = 0f, tMax = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                if (o[i] < -h[i] || o[i] > h[i])
                    inside = false;
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -h[i] || o[i] > h[i])
                        return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                float s = -1f;
                if (t1 > t2)
                {
                    float t = t1;
                    t1 = t2;
                    t2 = t;
                    s = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    axis = i;
                    sign = s;
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                    return false;
            }
            if (inside || axis < 0)
                return false;
            var n = Vector3.zero;
            n[axis] = sign;
            normal = rotation * n;
            distance = tMin;
            return true;
        }
    }

    /// <summary>A capsule along its direction axis (0 X, 1 Y, 2 Z): center, radius and full height in local space.</summary>
    public sealed class CapsuleCollider : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;
        [SerializeField] int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        public override Bounds bounds { get { return Shapes.Capsule(transform, m_Center, m_Radius, m_Height, m_Direction).Bounds(); } }
        internal override Vector3 Closest(Vector3 p) { return Shapes.Capsule(transform, m_Center, m_Radius, m_Height, m_Direction).Closest(p); }
        internal override bool Cast(Ray ray, out float distance, out Vector3 normal) { return Shapes.Capsule(transform, m_Center, m_Radius, m_Height, m_Direction).Cast(ray, out distance, out normal); }
    }

    /// <summary>An upright capsule that Move translates, stopped by the solid (non-trigger) colliders
    /// it would newly touch, sliding along them on the other axis; the ground is everywhere. It
    /// counts as a body for trigger messages, as in Unity.</summary>
    public sealed class CharacterController : Collider
    {
        [SerializeField] Vector3 m_Center;
        [SerializeField] float m_Radius = 0.5f;
        [SerializeField] float m_Height = 2f;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }

        public override Bounds bounds { get { return Shapes.Capsule(transform, m_Center, m_Radius, m_Height, 1).Bounds(); } }
        internal override Vector3 Closest(Vector3 p) { return Shapes.Capsule(transform, m_Center, m_Radius, m_Height, 1).Closest(p); }
        internal override bool Cast(Ray ray, out float distance, out Vector3 normal) { return Shapes.Capsule(transform, m_Center, m_Radius, m_Height, 1).Cast(ray, out distance, out normal); }

        public CollisionFlags Move(Vector3 motion)
        {
            if (!Live)
            {
                Debug.LogWarning("CharacterController.Move called on inactive controller");
                return CollisionFlags.None;
            }
            var start = transform.position;
            var before = Physics.Solids(this);
            // Unity's controller sweeps its capsule and slides, steps and grounds on what it
            // meets. Here the object jumps to each candidate end point in turn: the full motion,
            // then the motion without z, then without x. Below and Above are never reported.
            foreach (var step in new[] { motion, new Vector3(motion.x, motion.y, 0f), new Vector3(0f, motion.y, motion.z) })
            {
                transform.position = start + step;
                if (!Physics.Solids(this).Except(before).Any())
                    return step == motion ? CollisionFlags.None : CollisionFlags.Sides;
            }
            transform.position = start;
            return CollisionFlags.Sides;
        }

        /// <summary>Moves by speed per second on the ground plane; the ground is always there.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            // Unity's SimpleMove adds gravity and returns whether the controller is grounded. Here
            // the vertical speed is dropped and the result is always true.
            Move(new Vector3(speed.x, 0f, speed.z) * Time.deltaTime);
            return true;
        }
    }

    /// <summary>Keeps its values; a non-kinematic body moves by its velocity each fixed step, less the
    /// frozen position axes. No gravity and no contacts: the world here has no ground to land on.</summary>
    public sealed class Rigidbody : Component
    {
        [SerializeField] float m_Mass = 1f;
        [SerializeField] bool m_IsKinematic;
        [SerializeField] bool m_UseGravity = true;
        [SerializeField] RigidbodyConstraints m_Constraints;

        static Rigidbody()
        {
            Physics.Register();
        }

        public float mass { get { return m_Mass; } set { m_Mass = Math.Max(value, 1e-7f); } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public RigidbodyConstraints constraints { get { return m_Constraints; } set { m_Constraints = value; } }
        public Vector3 velocity { get; set; }

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (m_IsKinematic)
                return;
            // Velocity changes at once here. Unity queues added forces and applies them at the
            // next physics step, so a velocity read right after AddForce differs there.
            switch (mode)
            {
                case ForceMode.Force:
                    velocity += force / m_Mass * Time.fixedDeltaTime;
                    break;
                case ForceMode.Acceleration:
                    velocity += force * Time.fixedDeltaTime;
                    break;
                case ForceMode.Impulse:
                    velocity += force / m_Mass;
                    break;
                case ForceMode.VelocityChange:
                    velocity += force;
                    break;
            }
        }

        internal void Step(float dt)
        {
            if (m_IsKinematic)
                return;
            // Only position changes: the body never rotates here, unlike Unity, which also turns
            // it by its angular velocity.
            var motion = velocity * dt;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionX) != 0)
                motion.x = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionY) != 0)
                motion.y = 0f;
            if ((m_Constraints & RigidbodyConstraints.FreezePositionZ) != 0)
                motion.z = 0f;
            if (motion != Vector3.zero)
                transform.position += motion;
        }
    }

    /// <summary>Shape helpers in world space.</summary>
    internal static class Shapes
    {
        internal struct WorldCapsule
        {
            public Vector3 a, b;
            public float radius;

            public Vector3 OnSegment(Vector3 p)
            {
                var ab = b - a;
                float len2 = ab.sqrMagnitude;
                if (len2 < 1e-12f)
                    return a;
                return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / len2);
            }

            public Vector3 Closest(Vector3 p) { return ClosestOnSphere(OnSegment(p), radius, p); }

            public Bounds Bounds()
            {
                var r = Vector3.one * radius;
                var result = new Bounds(a, r * 2f);
                result.Encapsulate(b - r);
                result.Encapsulate(b + r);
                return result;
            }

            /// <summary>The first entry into the union of the cylinder and the two end spheres.</summary>
            public bool Cast(Ray ray, out float distance, out Vector3 normal)
            {
                distance = float.PositiveInfinity;
                normal = Vector3.zero;
                var o = ray.origin;
                var d = ray.direction;
                if ((OnSegment(o) - o).sqrMagnitude <= radius * radius)
                    return false;
                float t;
                Vector3 n;
                if (CastSphere(ray, a, radius, out t, out n) && t < distance)
                {
                    distance = t;
                    normal = n;
                }
                if (CastSphere(ray, b, radius, out t, out n) && t < distance)
                {
                    distance = t;
                    normal = n;
                }
                var ab = b - a;
                float len = ab.magnitude;
                if (len > 1e-6f)
                {
                    var axis = ab / len;
                    var oc = o - a;
                    var dPerp = d - axis * Vector3.Dot(d, axis);
                    var ocPerp = oc - axis * Vector3.Dot(oc, axis);
                    float qa = Vector3.Dot(dPerp, dPerp);
                    if (qa > 1e-12f)
                    {
                        float qb = Vector3.Dot(ocPerp, dPerp);
                        float qc = Vector3.Dot(ocPerp, ocPerp) - radius * radius;
                        float disc = qb * qb - qa * qc;
                        if (disc >= 0f)
                        {
                            t = (-qb - (float)Math.Sqrt(disc)) / qa;
                            float s = Vector3.Dot(oc + d * t, axis);
                            if (t >= 0f && s >= 0f && s <= len && t < distance)
                            {
                                distance = t;
                                normal = (ocPerp + dPerp * t).normalized;
                            }
                        }
                    }
                }
                return !float.IsPositiveInfinity(distance);
            }
        }

        internal static WorldCapsule Capsule(Transform t, Vector3 center, float radius, float height, int direction)
        {
            var s = t.lossyScale;
            float axisScale = Math.Abs(s[direction]);
            float radialScale = direction == 0 ? Collider.MaxAbs(s.y, s.z) : direction == 1 ? Collider.MaxAbs(s.x, s.z) : Collider.MaxAbs(s.x, s.y);
            float r = Math.Abs(radius) * radialScale;
            float half = Math.Max(Math.Abs(height) * axisScale * 0.5f - r, 0f);
            var localAxis = Vector3.zero;
            localAxis[direction] = 1f;
            var axis = t.rotation * localAxis;
            var c = t.TransformPoint(center);
            return new WorldCapsule { a = c - axis * half, b = c + axis * half, radius = r };
        }

        internal static Vector3 ClosestOnSphere(Vector3 c, float r, Vector3 p)
        {
            var d = p - c;
            if (d.sqrMagnitude <= r * r)
                return p;
            return c + d.normalized * r;
        }

        /// <summary>The ray's entry into the sphere; false when it misses or starts inside.</summary>
        internal static bool CastSphere(Ray ray, Vector3 c, float r, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            var oc = ray.origin - c;
            float b = Vector3.Dot(oc, ray.direction);
            float cc = oc.sqrMagnitude - r * r;
            if (cc <= 0f)
                return false;
            float disc = b * b - cc;
            if (disc < 0f)
                return false;
            float t = -b - (float)Math.Sqrt(disc);
            if (t < 0f)
                return false;
            distance = t;
            normal = (ray.GetPoint(t) - c) / (r > 0f ? r : 1f);
            return true;
        }

        /// <summary>Whether two convex shapes, with their world bounds, share a point: alternate
        /// nearest points between them until they meet (overlap) or stop moving with a gap left.</summary>
        internal static bool Overlap(Collider a, Collider b, Bounds boundsA, Bounds boundsB)
        {
            boundsA.Expand(1e-3f);
            if (!boundsA.Intersects(boundsB))
                return false;
            var q = boundsB.center;
            for (int i = 0; i < 64; i++)
            {
                var p = a.Closest(q);
                var next = b.Closest(p);
                if ((next - p).sqrMagnitude < 1e-8f)
                    return true;
                if ((next - q).sqrMagnitude < 1e-12f)
                    return false;
                q = next;
            }
            var last = a.Closest(q);
            return (b.Closest(last) - last).sqrMagnitude < 1e-6f;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        /// <summary>Whether queries with QueryTriggerInteraction.UseGlobal hit triggers.</summary>
        public static bool queriesHitTriggers { get; set; } = true;

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static bool registered;

        /// <summary>Hooks the physics step into the player loop once the first collider or body exists.</summary>
        internal static void Register()
        {
            if (registered)
                return;
            registered = true;
            PlayerLoop.physicsStep += Step;
        }

        static List<Collider> LiveColliders()
        {
            var list = new List<Collider>();
            foreach (var go in PlayerLoop.Objects())
                if (go.activeInHierarchy && !go.underConstruction)
                    foreach (var c in go.GetComponents<Collider>())
                        if (c.Live)
                            list.Add(c);
            return list;
        }

        static bool Matches(Collider c, int layerMask, QueryTriggerInteraction triggers)
        {
            if ((layerMask & (1 << c.gameObject.layer)) == 0)
                return false;
            if (c.isTrigger)
                return triggers == QueryTriggerInteraction.Collide || (triggers == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            return true;
        }

        /// <summary>The solid colliders of other objects that the collider touches.</summary>
        internal static List<Collider> Solids(Collider c)
        {
            var bounds = c.bounds;
            return LiveColliders().Where(o => !o.isTrigger && o.gameObject != c.gameObject && Shapes.Overlap(c, o, bounds, o.bounds)).ToList();
        }

        // ---------------------------------------------------------------- queries

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(ray, out hitInfo, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }

        /// <summary>The nearest hit along the ray within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var hits = RaycastAll(ray, maxDistance, layerMask, queryTriggerInteraction);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return RaycastAll(ray, maxDistance, DefaultRaycastLayers, QueryTriggerInteraction.UseGlobal); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return RaycastAll(ray, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal); }

        /// <summary>Every collider the ray enters within maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            var hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude < 1e-12f)
                return hits.ToArray();
            foreach (var c in LiveColliders())
                if (Matches(c, layerMask, queryTriggerInteraction) && c.Cast(ray, out var distance, out var normal) && distance <= maxDistance)
                    hits.Add(new RaycastHit { point = ray.GetPoint(distance), normal = normal, distance = distance, collider = c });
            // Hits are sorted nearest first here. Unity's RaycastAll returns them in no set order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers, QueryTriggerInteraction.UseGlobal); }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) { return OverlapSphere(position, radius, layerMask, QueryTriggerInteraction.UseGlobal); }

        /// <summary>Every collider touching the sphere, in the order of the objects' creation.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
        {
            return LiveColliders()
                .Where(c => Matches(c, layerMask, queryTriggerInteraction) && (c.Closest(position) - position).sqrMagnitude <= radius * radius)
                .ToArray();
        }

        // ---------------------------------------------------------------- the fixed step

        /// <summary>Moves the bodies, then sends OnTriggerEnter/Stay/Exit for the pairs where one
        /// collider is a trigger and one side is a body (Rigidbody or CharacterController). As in
        /// Unity, a pair that ends because a collider was disabled, deactivated or destroyed sends
        /// no Exit, and disabled scripts hear the messages too.</summary>
        static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var go in PlayerLoop.Objects())
                if (go.activeInHierarchy && !go.underConstruction)
                    foreach (var body in go.GetComponents<Rigidbody>())
                        body.Step(dt);

            var colliders = LiveColliders();
            colliders.Sort((x, y) => x.GetInstanceID().CompareTo(y.GetInstanceID()));
            int count = colliders.Count;
            var bounds = new Bounds[count];
            var bodies = new Rigidbody[count];
            var isBody = new bool[count];
            for (int i = 0; i < count; i++)
            {
                bounds[i] = colliders[i].bounds;
                bodies[i] = colliders[i].attachedRigidbody;
                isBody[i] = bodies[i] != null || colliders[i] is CharacterController;
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < count; i++)
                for (int j = i + 1; j < count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // A pair of two solid colliders is skipped, so OnCollisionEnter,
                    // OnCollisionStay and OnCollisionExit are never sent here, unlike Unity.
                    if (!a.isTrigger && !b.isTrigger)
                        continue;
                    if (!isBody[i] && !isBody[j])
                        continue;
                    if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j]))
                        continue;
                    // Layers are not checked for trigger pairs. Unity drops pairs whose layers are
                    // set to ignore each other in its layer collision matrix.
                    if (Shapes.Overlap(a, b, bounds[i], bounds[j]))
                        now.Add((a, b));
                }

            var before = touching;
            touching = now;
            foreach (var pair in now.OrderBy(p => p.Item1.GetInstanceID()).ThenBy(p => p.Item2.GetInstanceID()))
            {
                string message = before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(pair.Item1, pair.Item2, message);
                Send(pair.Item2, pair.Item1, message);
            }
            foreach (var pair in before.ToArray())
                if (!now.Contains(pair) && pair.Item1.Live && pair.Item2.Live)
                {
                    Send(pair.Item1, pair.Item2, "OnTriggerExit");
                    Send(pair.Item2, pair.Item1, "OnTriggerExit");
                }
        }

        /// <summary>To the collider's object and, where it differs, its Rigidbody's object.</summary>
        static void Send(Collider to, Collider other, string message)
        {
            if (!to.Live)
                return;
            var go = to.gameObject;
            go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            var body = to.attachedRigidbody;
            if (body != null && body.gameObject != go && !body.destroyed)
                body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
