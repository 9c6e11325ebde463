// Stand-in for the engine (UnityEngine): colliders and triggers. Each fixed step, enabled colliders
// (box, sphere, capsule, mesh) whose world bounds overlap call OnTriggerEnter/Stay/Exit when one side
// is a trigger; Physics.Raycast tests the same bounds. Nothing moves bodies.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>The engine's built-in layers; a project's own layers follow from layer 8 on.</summary>
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

        private static string[] table = names;

        internal static void Define(string[] userLayers)
        {
            table = new string[32];
            Array.Copy(names, table, names.Length);
            Array.Copy(userLayers, 0, table, 8, userLayers.Length);
        }

        private int mask;

        public int value { get { return mask; } set { mask = value; } }

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };

        public static int NameToLayer(string layerName) => Array.IndexOf(table, layerName);
    }

    public class Collider : Component
    {
        private bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set { enabledValue = value; }
        }

        public bool isTrigger { get; set; }

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        /// <summary>The collider's box in local space, before the transform.</summary>
        internal virtual Bounds LocalBounds => new Bounds(Vector3.zero, Vector3.one);

        public Bounds bounds
        {
            get
            {
                Bounds local = LocalBounds;
                Matrix4x4 m = transform.localToWorldMatrix;
                Vector3 c = local.center, e = local.extents;
                Bounds world = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = c + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    world.Encapsulate(m.MultiplyPoint3x4(corner));
                }
                return world;
            }
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            // The test uses the world bounding box from bounds, not the actual box, sphere,
            // capsule or mesh shape, unlike Unity, which tests the collider's real shape.
            if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
            // The normal here is always the reversed ray direction, whereas Unity reports the
            // surface normal at the hit point.
            hitInfo = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this, normal = -ray.direction };
            return true;
        }
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds => new Bounds(center, size);
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Bounds LocalBounds => new Bounds(center, Vector3.one * radius * 2f);
    }

    public sealed class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override Bounds LocalBounds
        {
            get
            {
                Vector3 size = Vector3.one * radius * 2f;
                size[direction] = Math.Max(height, radius * 2f);
                return new Bounds(center, size);
            }
        }
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        internal override Bounds LocalBounds => sharedMesh != null ? sharedMesh.bounds : new Bounds(Vector3.zero, Vector3.zero);
    }

    public sealed class Rigidbody : Component
    {
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        /// <summary>
        /// Setting position moves the transform at once, unlike Unity, where a position set through
        /// the Rigidbody reaches the transform only after the next physics step.
        /// </summary>
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        /// <summary>
        /// This returns the collider's transform even when a Rigidbody is attached, unlike Unity,
        /// which returns the Rigidbody's transform in that case.
        /// </summary>
        public Transform transform => collider != null ? collider.transform : null;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        internal static void ResetContacts() { touching.Clear(); }

        private static List<Collider> ActiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Object o in StandIn.FindLiveObjects(typeof(Collider), false))
            {
                Collider c = (Collider)o;
                if (c.enabled) list.Add(c);
            }
            return list;
        }

        /// <summary>One fixed step of trigger detection: enter, stay and exit for each pair that changed or holds.</summary>
        internal static void Simulate(float step)
        {
            List<Collider> colliders = ActiveColliders();
            var boxes = colliders.Select(c => (c, b: c.bounds)).OrderBy(x => x.b.min.x).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Length; i++)
            {
                for (int j = i + 1; j < boxes.Length && boxes[j].b.min.x <= boxes[i].b.max.x; j++)
                {
                    Collider a = boxes[i].c, b = boxes[j].c;
                    // Only the trigger flag is checked, so two overlapping colliders exchange
                    // trigger messages with no Rigidbody on either side, unlike Unity, which needs
                    // a Rigidbody on at least one of the two.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (ReferenceEquals(a.gameObject, b.gameObject)) continue;
                    if (!boxes[i].b.Intersects(boxes[j].b)) continue;
                    now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter";
                Send(a, b, message);
                Send(b, a, message);
            }
            foreach ((Collider a, Collider b) in touching.ToArray())
            {
                if (now.Contains((a, b))) continue;
                if (Object.IsAlive(a) && Object.IsAlive(b))
                {
                    Send(a, b, "OnTriggerExit");
                    Send(b, a, "OnTriggerExit");
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        private static void Send(Collider self, Collider other, string message)
        {
            if (!Object.IsAlive(self) || !Object.IsAlive(other)) return;
            self.gameObject.Deliver(message, other);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && !ReferenceEquals(body.gameObject, self.gameObject)) body.gameObject.Deliver(message, other);
        }

        public static RaycastHit[] RaycastAll(Ray ray) => RaycastAll(ray.origin, ray.direction, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) => RaycastAll(ray.origin, ray.direction, maxDistance, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) => RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction) => RaycastAll(origin, direction, Mathf.Infinity, DefaultRaycastLayers);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) => RaycastAll(origin, direction, maxDistance, DefaultRaycastLayers);

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            Ray ray = new Ray(origin, direction);
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in ActiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.Raycast(ray, out RaycastHit hit, maxDistance)) hits.Add(hit);
            }
            // Hits are sorted nearest first here, whereas Unity leaves the order of RaycastAll
            // results undefined.
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) => RaycastAll(origin, direction).Length > 0;
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => RaycastAll(origin, direction, maxDistance).Length > 0;
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => RaycastAll(origin, direction, maxDistance, layerMask).Length > 0;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default(RaycastHit);
            return hits.Length > 0;
        }

        public static bool Raycast(Ray ray) => Raycast(ray.origin, ray.direction);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray.origin, ray.direction, maxDistance);
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, maxDistance, layerMask);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
    }
}
