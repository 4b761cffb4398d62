// Part of the stand-in for the Unity engine (not Unity): box colliders, raycasts, rigidbodies and collision messages.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An axis-aligned box (rotation ignored): centre and size in local units, scaled by lossyScale.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal bool Live => !destroyed && enabled && gameObject.activeInHierarchy;
        internal void Box(out Vector3 min, out Vector3 max)
        {
            Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(center, s), h = Vector3.Scale(size, s) * 0.5f;
            h = new Vector3(Mathf.Abs(h.x), Mathf.Abs(h.y), Mathf.Abs(h.z));
            min = c - h; max = c + h;
        }
    }
    public class BoxCollider : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        internal HashSet<Collider> contacts = new HashSet<Collider>();
    }

    public class Collision
    {
        internal Collision(Collider c) { collider = c; }
        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        /// <summary>
        /// This always gives the collider's transform. Unity gives the attached rigidbody's
        /// transform when the collider has one.
        /// </summary>
        public Transform transform => collider?.transform;
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
            { ["Default"] = 0, ["TransparentFX"] = 1, ["Ignore Raycast"] = 2, ["Water"] = 4, ["UI"] = 5, ["Scene"] = 8, ["Zombie"] = 9, ["Hero"] = 10 };
        /// <summary>
        /// Layers here are a fixed table. In Unity the names after the built-in ones come from the
        /// project's tag and layer settings.
        /// </summary>
        public static int NameToLayer(string layerName) => layers.TryGetValue(layerName, out int l) ? l : -1;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        static IEnumerable<Collider> Colliders() =>
            Host.objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.Live);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);

        /// <summary>Nearest box in front of the origin (boxes holding the origin are not hit), within maxDistance, on a layer of the mask.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool got = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & 1 << c.gameObject.layer) == 0) continue;
                c.Box(out Vector3 min, out Vector3 max);
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                int axis = -1;
                for (int i = 0; i < 3; i++)
                {
                    float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, v = i == 0 ? d.x : i == 1 ? d.y : d.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (v == 0) { if (o < lo || o > hi) tmax = -1; continue; }
                    float t1 = (lo - o) / v, t2 = (hi - o) / v;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > tmin) { tmin = t1; axis = i; }
                    if (t2 < tmax) tmax = t2;
                }
                if (axis < 0 || tmin > tmax || tmin < 0 || tmin > best) continue;
                float s = axis == 0 ? -d.x : axis == 1 ? -d.y : -d.z;
                Vector3 n = new Vector3(axis == 0 ? Mathf.Sign(s) : 0, axis == 1 ? Mathf.Sign(s) : 0, axis == 2 ? Mathf.Sign(s) : 0);
                best = tmin; got = true;
                hitInfo = new RaycastHit { point = origin + d * tmin, normal = n, distance = tmin, collider = c };
            }
            return got;
        }

        /// <summary>Moves rigidbodies (velocity, gravity); a body's box touching another box sends OnCollisionEnter,
        /// then OnCollisionStay while it stays; a body falling onto (or through) a box's top rests on it.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Host.objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
            {
                if (rb.destroyed || !rb.gameObject.activeInHierarchy) continue;
                Collider me = rb.GetComponent<Collider>();
                float before = 0;
                if (me != null) { me.Box(out Vector3 bmin, out _); before = bmin.y; }
                // Gravity is a fixed 9.81 straight down. Unity uses the settable Physics.gravity
                // instead.
                if (rb.useGravity) rb.velocity.y -= 9.81f * dt;
                rb.transform.position += rb.velocity * dt;
                var now = new HashSet<Collider>();
                if (me != null && me.Live)
                    foreach (Collider other in Colliders())
                    {
                        if (other.gameObject == rb.gameObject) continue;
                        me.Box(out Vector3 min, out Vector3 max);
                        other.Box(out Vector3 omin, out Vector3 omax);
                        bool fell = rb.velocity.y <= 0 && before >= omax.y - 1e-3f && min.y < omax.y;
                        if (!(min.x < omax.x && omin.x < max.x && min.z < omax.z && omin.z < max.z && (fell || min.y < omax.y && omin.y < max.y))) continue;
                        now.Add(other);
                        if (fell || rb.velocity.y <= 0 && (min.y + max.y) / 2 >= omax.y - (max.y - min.y) / 2)
                        {
                            // Overlaps are resolved only by lifting the body onto the other box's
                            // top. Unity's solver pushes bodies apart in any direction.
                            rb.transform.position += new Vector3(0, omax.y - min.y, 0);
                            rb.velocity.y = 0;
                        }
                    }
                foreach (Collider other in now)
                {
                    string msg = rb.contacts.Contains(other) ? "OnCollisionStay" : "OnCollisionEnter";
                    Send(rb.gameObject, msg, other);
                    Send(other.gameObject, msg, me);
                }
                // A collider that drops out of the contact set gets no OnCollisionExit, which
                // Unity would send.
                rb.contacts = now;
            }
        }
        static void Send(GameObject g, string msg, Collider c)
        {
            if (!g.destroyed && g.activeInHierarchy) g.SendMessage(msg, new Collision(c), SendMessageOptions.DontRequireReceiver);
        }
    }
}
