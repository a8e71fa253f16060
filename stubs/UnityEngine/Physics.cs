// Stands in for the engine's physics and cameras: LayerMask, Physics (raycasts against box colliders, bodies moved by
// their velocity until they touch a solid collider, trigger/collision messages each fixed step), Collider/BoxCollider,
// Rigidbody, Collision and Camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = new string[32];
        static LayerMask() { names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI"; }
        int m;
        public int value { get => m; set => m = value; }
        public static implicit operator int(LayerMask mask) => mask.m;
        public static implicit operator LayerMask(int v) => new LayerMask { m = v };
        // Unknown names get the next free user layer, so every name resolves to its own number.
        public static int NameToLayer(string name)
        {
            if (string.IsNullOrEmpty(name)) return -1;
            int i = Array.IndexOf(names, name);
            if (i >= 0) return i;
            // Unity's NameToLayer returns -1 for a name that has no layer defined, instead of
            // claiming a free slot for it.
            for (i = 6; i < names.Length; i++) if (names[i] == null) { names[i] = name; return i; }
            return -1;
        }
        public static int GetMask(params string[] layerNames) { int m = 0; foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider?.gameObject;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4, AllLayers = ~0;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        static readonly Dictionary<(int, int), (Collider a, Collider b, bool trigger)> contacts = new Dictionary<(int, int), (Collider, Collider, bool)>();
        internal static void ResetState() { contacts.Clear(); ignoredLayers.Clear(); gravity = new Vector3(0, -9.81f, 0); }
        // The project's layer collision matrix (the host sets it as the project settings would).
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        { var k = (Math.Min(layer1, layer2), Math.Max(layer1, layer2)); if (ignore) ignoredLayers.Add(k); else ignoredLayers.Remove(k); }
        public static bool GetIgnoreLayerCollision(int layer1, int layer2) => ignoredLayers.Contains((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));

        static IEnumerable<Collider> Colliders() => Runtime.Live(false).SelectMany(g => g.comps).OfType<Collider>().Where(c => c.enabled && !c.destroyed);

        public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray.origin, ray.direction, out _, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        // The nearest hit among enabled colliders (triggers too) of active objects on the mask's layers.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var ray = new Ray(origin, direction); hitInfo = default; bool any = false;
            foreach (var c in Colliders())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Cast(ray, out var t) && t <= maxDistance && (!any || t < hitInfo.distance))
                { hitInfo = new RaycastHit { collider = c, distance = t, point = ray.GetPoint(t) }; any = true; }
            return any;
        }

        static bool Overlap(Bounds a, Bounds b, float eps) =>
            a.min.x < b.max.x + eps && a.max.x > b.min.x - eps && a.min.y < b.max.y + eps && a.max.y > b.min.y - eps && a.min.z < b.max.z + eps && a.max.z > b.min.z - eps;

        // One fixed step: move bodies, then send trigger/collision messages for overlaps that began or ended.
        internal static void Simulate()
        {
            var all = Colliders().ToList();
            float dt = Time.fixedDeltaTime;
            foreach (var rb in Runtime.Live(false).SelectMany(g => g.comps).OfType<Rigidbody>().ToList())
            {
                if (rb.isKinematic || rb.destroyed) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                var delta = rb.velocity * dt;
                if (delta == Vector3.zero) continue;
                var own = all.Where(c => !c.isTrigger && c.attachedRigidbody == rb).ToList();
                var others = all.Where(c => !c.isTrigger && c.attachedRigidbody != rb).ToList();
                bool Blocked(Vector3 d) => own.Any(o => { var b = o.bounds; b.center += d; return others.Any(x => Overlap(b, x.bounds, -0.001f)); });
                var tf = rb.transform;
                if (!Blocked(delta)) { tf.position += delta; continue; }
                // A blocked body moves to the last free fraction of its step found by bisection,
                // and then its whole velocity is cleared; Unity resolves the contact with bounce
                // and friction and keeps motion along the surface.
                float lo = 0, hi = 1;
                for (int i = 0; i < 8; i++) { float mid = (lo + hi) / 2; if (Blocked(delta * mid)) hi = mid; else lo = mid; }
                tf.position += delta * lo;
                rb.velocity = Vector3.zero;
            }
            var now = new Dictionary<(int, int), (Collider a, Collider b, bool trigger)>();
            foreach (var a in all)
            {
                var bodyA = a.attachedRigidbody;
                if (bodyA == null) continue;
                var ab = a.bounds;
                foreach (var b in all)
                {
                    var bodyB = b.attachedRigidbody;
                    if (a == b || bodyB == bodyA || (bodyB != null && b.id < a.id) || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || !Overlap(ab, b.bounds, 0.01f)) continue;
                    bool trig = a.isTrigger || b.isTrigger;
                    if (!trig && bodyA.isKinematic && (bodyB == null || bodyB.isKinematic)) continue;
                    now[(Math.Min(a.id, b.id), Math.Max(a.id, b.id))] = (a, b, trig);
                }
            }
            foreach (var kv in now) if (!contacts.ContainsKey(kv.Key)) Send(kv.Value, "Enter");
            foreach (var kv in contacts)
                if (!now.ContainsKey(kv.Key) && kv.Value.a && kv.Value.b && kv.Value.a.enabled && kv.Value.b.enabled && kv.Value.a.gameObject.activeInHierarchy && kv.Value.b.gameObject.activeInHierarchy)
                    Send(kv.Value, "Exit");
            contacts.Clear();
            foreach (var kv in now) contacts[kv.Key] = kv.Value;
        }
        static void Send((Collider a, Collider b, bool trigger) p, string what)
        {
            void To(Collider self, Collider other)
            {
                if (!self || !self.gameObject.activeInHierarchy) return;
                object arg = p.trigger ? (object)other : new Collision { collider = other };
                var name = (p.trigger ? "OnTrigger" : "OnCollision") + what;
                var rb = self.attachedRigidbody;
                Runtime.SendMessage(self.gameObject, name, arg);
                if (rb != null && rb.gameObject != self.gameObject) Runtime.SendMessage(rb.gameObject, name, arg);
            }
            To(p.a, p.b); To(p.b, p.a);
        }
    }

    public class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal override bool On => m_Enabled;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>(true);
        internal virtual Bounds Local => new Bounds(Vector3.zero, Vector3.one);
        /// <summary>
        /// The box is computed even for a disabled collider or an inactive object, where Unity
        /// returns an empty bounding box.
        /// </summary>
        public virtual Bounds bounds
        {
            get
            {
                var l = Local; var b = new Bounds(transform.TransformPoint(l.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(l.center + Vector3.Scale(l.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
                return b;
            }
        }
        // Ray against the local box: the transform's inverse is affine, so the ray parameter stays a world distance.
        internal bool Cast(Ray ray, out float t)
        {
            var l = Local; t = 0;
            var o = transform.InverseTransformPoint(ray.origin); var d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float mn = l.min[i], mx = l.max[i];
                if (Mathf.Abs(d[i]) < 1e-9f) { if (o[i] < mn || o[i] > mx) return false; continue; }
                float t1 = (mn - o[i]) / d[i], t2 = (mx - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Mathf.Max(tmin, t1);
                tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            // As the engine: a collider that holds the ray's origin is not hit.
            if (tmax < 0 || tmin < 0) return false;
            t = tmin;
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds Local => new Bounds(center, size);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic) return;
            velocity += mode switch { ForceMode.Force => force / mass * Time.fixedDeltaTime, ForceMode.Acceleration => force * Time.fixedDeltaTime, ForceMode.Impulse => force / mass, _ => force };
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        /// <summary>
        /// The aspect is always derived from the screen size and cannot be set, while Unity lets a
        /// script set a camera's aspect.
        /// </summary>
        public float aspect => Screen.width / (float)Screen.height;
        public static Camera main => Runtime.Live(false).Where(g => g.CompareTag("MainCamera")).SelectMany(g => g.comps).OfType<Camera>().FirstOrDefault(c => c.enabled);
        public Ray ViewportPointToRay(Vector3 p)
        {
            var t = transform;
            float h = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            // The ray starts at the camera's position; Unity starts it on the near clipping plane.
            return new Ray(t.position, t.rotation * new Vector3((p.x - 0.5f) * 2 * h * aspect, (p.y - 0.5f) * 2 * h, 1));
        }
    }
}
