// Stand-in for the Unity engine's Material: a main texture and a colour. Nothing is shaded.
using System;

namespace UnityEngine
{
    public class Material : Object
    {
        internal Renderer owner;  // the renderer whose .material this instance is

        internal Material() { }
        internal Material(Material source)
        {
            if (source == null) throw new ArgumentNullException(nameof(source));
            name = source.name;
            mainTexture = source.mainTexture;
            color = source.color;
        }

        public Texture mainTexture { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
