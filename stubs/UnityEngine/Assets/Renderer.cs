// Stand-in for the Unity engine's Renderer, SpriteRenderer and MeshRenderer: enabled, material, sprite, colour and bounds; nothing drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material shared;

        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get { return shared; } set { shared = value; } }

        /// <summary>The first read makes this renderer its own copy of the shared material, as the engine does.</summary>
        public Material material
        {
            get
            {
                if (shared == null || !ReferenceEquals(shared.owner, this))
                {
                    Material copy = shared != null ? new Material(shared) { name = shared.name + " (Instance)" } : new Material();
                    copy.owner = this;
                    shared = copy;
                }
                return shared;
            }
            set
            {
                shared = value;
                if (value != null) value.owner = this;
            }
        }

        /// <summary>World-space box around what is drawn; empty at the object's position here.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>The sprite's local bounds carried through the transform, as an axis-aligned world box.</summary>
        public override Bounds bounds
        {
            get
            {
                Sprite s = sprite;
                if (s == null) return base.bounds;
                Bounds local = s.bounds;
                Vector3 lo = local.min, hi = local.max;
                Vector3 min = Vector3.zero, max = Vector3.zero;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? lo.x : hi.x, (i & 2) == 0 ? lo.y : hi.y, (i & 4) == 0 ? lo.z : hi.z);
                    Vector3 p = transform.TransformPoint(corner);
                    min = i == 0 ? p : Vector3.Min(min, p);
                    max = i == 0 ? p : Vector3.Max(max, p);
                }
                Bounds world = new Bounds();
                world.SetMinMax(min, max);
                return world;
            }
        }
    }

    public sealed class MeshRenderer : Renderer { }
}
