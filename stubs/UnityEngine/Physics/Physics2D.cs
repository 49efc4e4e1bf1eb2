// Stand-in for the Unity engine's 2D and 3D physics queries: box colliders by their bounds, overlap and
// point queries, a ray against boxes, and trigger messages when colliders start or stop overlapping.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Obstacle" };
        public int value;
        public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
        public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.TransformPoint(offset), Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override Bounds bounds { get { return Boxes.WorldBounds(transform, offset, size); } }
    }

    public class Collider : Component
    {
        bool enabledFlag = true;
        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool isTrigger { get; set; }
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public Bounds bounds { get { return Boxes.WorldBounds(transform, center, size); } }
    }
    public class BoxCollider : Collider { }
    /// <summary>A mesh collider over a unit quad in its object's x-y plane (the only mesh the scripts ray-cast).</summary>
    public class MeshCollider : Collider { }

    static class Boxes
    {
        internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 h = size * 0.5f;
            Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = t.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                min = Vector3.Min(min, corner); max = Vector3.Max(max, corner);
            }
            Bounds b = new Bounds();
            b.SetMinMax(min, max);
            return b;
        }
        internal static bool Overlap2D(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y;
        }
    }

    public static class Physics2D
    {
        static IEnumerable<Collider2D> Active()
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Collider2D c in go.GetComponents<Collider2D>()) if (c.enabled) yield return c;
        }

        /// <summary>
        /// The angle argument is ignored, and each collider is tested through the axis-aligned box
        /// around its bounds. Unity rotates the query box and tests each collider's true shape.
        /// </summary>
        public static Collider2D[] OverlapBoxAll(Vector2 point, Vector2 size, float angle, int layerMask = -1)
        {
            Bounds box = new Bounds(point, size);
            return Active().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Boxes.Overlap2D(box, c.bounds)).ToArray();
        }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask = -1)
        {
            return OverlapBoxAll(point, Vector2.zero, 0f, layerMask).LastOrDefault();
        }

        static bool Receives(GameObject go, string message)
        {
            foreach (Component c in go.components)
                if (c is MonoBehaviour && Engine.FindMethod(c.GetType(), message) != null) return true;
            return false;
        }

        /// <summary>One physics step: trigger enter and exit messages for colliders, 2D and 3D, whose boxes meet or part.</summary>
        internal static void Step()
        {
            // No Rigidbody2D or Rigidbody is checked for, so any trigger pair counts. Unity sends
            // trigger messages only when at least one side of the pair has a rigidbody.
            List<(Component, Component, bool, bool)> pairs = new List<(Component, Component, bool, bool)>();
            List<Collider2D> all2D = Active().ToList();
            List<Collider2D> receivers2D = all2D.Where(c => Receives(c.gameObject, "OnTriggerEnter2D") || Receives(c.gameObject, "OnTriggerExit2D")).ToList();
            foreach (Collider2D r in receivers2D)
            {
                Bounds rb = r.bounds;
                foreach (Collider2D o in all2D)
                    if (o != r && o.gameObject != r.gameObject && (r.isTrigger || o.isTrigger) && (!receivers2D.Contains(o) || r.GetInstanceID() < o.GetInstanceID()))
                        pairs.Add((r, o, Boxes.Overlap2D(rb, o.bounds), false));
            }
            List<Collider> all3D = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy) foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) all3D.Add(c);
            List<Collider> receivers3D = all3D.Where(c => Receives(c.gameObject, "OnTriggerEnter") || Receives(c.gameObject, "OnTriggerExit")).ToList();
            foreach (Collider r in receivers3D)
                foreach (Collider o in all3D)
                    if (o != r && o.gameObject != r.gameObject && (r.isTrigger || o.isTrigger) && (!receivers3D.Contains(o) || r.GetInstanceID() < o.GetInstanceID()))
                        pairs.Add((r, o, r.bounds.Intersects(o.bounds), true));
            Engine.UpdateContacts(pairs);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Vector2 textureCoord { get; internal set; }
        public Transform transform { get { return collider?.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
        /// <summary>The nearest box hit by the ray; textureCoord is where the point falls across the box's x and y extent.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            bool found = false;
            // No layer mask is applied, so colliders on the Ignore Raycast layer are hit too.
            // Unity's Raycast without a mask skips that layer.
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (!c.enabled) continue;
                    Bounds b = c.bounds;
                    if (!Slab(ray, b, out float dist) || dist > best) continue;
                    Vector3 p = ray.GetPoint(dist);
                    // Every collider gets a texture coordinate from its box here. Unity fills
                    // textureCoord only for mesh colliders and gives zero for the rest.
                    float u = b.size.x > 0f ? (p.x - b.min.x) / b.size.x : 0f;
                    float v = b.size.y > 0f ? (p.y - b.min.y) / b.size.y : 0f;
                    hitInfo = new RaycastHit { collider = c, point = p, distance = dist, textureCoord = new Vector2(u, v) };
                    best = dist;
                    found = true;
                }
            }
            return found;
        }

        static bool Slab(Ray ray, Bounds b, out float dist)
        {
            // Because tmin starts at 0, a ray that begins inside a box hits it at distance 0.
            // Unity does not report colliders that contain the ray's origin.
            float tmin = 0f, tmax = float.PositiveInfinity;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] mn = { b.min.x, b.min.y, b.min.z }, mx = { b.max.x, b.max.y, b.max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f) { if (o[i] < mn[i] || o[i] > mx[i]) { dist = 0f; return false; } continue; }
                float t1 = (mn[i] - o[i]) / d[i], t2 = (mx[i] - o[i]) / d[i];
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Mathf.Max(tmin, t1); tmax = Mathf.Min(tmax, t2);
                if (tmin > tmax) { dist = 0f; return false; }
            }
            dist = tmin;
            return true;
        }
    }
}
