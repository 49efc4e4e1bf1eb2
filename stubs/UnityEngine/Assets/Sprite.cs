// Stand-in for the Unity engine's Sprite: a rectangle of a texture with a pivot and a pixels-per-unit scale.
using System;

namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        Vector2 pivotPixels;
        float unitPixels = 100f;

        /// <summary>A blank sprite, 100 x 100 pixels on a blank texture at 100 pixels a unit, as a placeholder for missing art.</summary>
        internal Sprite() : this(new Texture2D(100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f), 100f) { }

        Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            this.texture = texture;
            this.rect = rect;
            pivotPixels = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            unitPixels = pixelsPerUnit;
        }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        /// <summary>Local bounds in world units around the pivot; 0.2 deep like the engine's sprite meshes.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(rect.width / unitPixels, rect.height / unitPixels, 0.2f);
                Vector3 center = new Vector3((rect.width / 2f - pivotPixels.x) / unitPixels, (rect.height / 2f - pivotPixels.y) / unitPixels, 0f);
                return new Bounds(center, size);
            }
        }

        /// <summary>pivot is relative to the rect: (0.5, 0.5) is its centre. Null, with an error logged, for a rect outside the texture.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            if (texture == null) throw new ArgumentNullException(nameof(texture));
            if (rect.xMin < 0f || rect.yMin < 0f || rect.xMax > texture.width || rect.yMax > texture.height || rect.width <= 0f || rect.height <= 0f)
            {
                Debug.LogError("Could not create sprite " + rect + " from a texture (" + texture.width + " x " + texture.height + ")");
                return null;
            }
            if (pixelsPerUnit <= 0f) pixelsPerUnit = 100f;
            return new Sprite(texture, rect, pivot, pixelsPerUnit);
        }
    }
}
