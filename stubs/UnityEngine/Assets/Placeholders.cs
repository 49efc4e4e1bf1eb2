// Stand-in for the Unity engine's missing assets: blank sprites, textures, animation clips and silent audio clips for Resources.Load.
using System;

namespace UnityEngine
{
    internal static class Placeholders
    {
        internal static Object Make(Type type, string path)
        {
            string name = path == null ? "" : path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(100, 100) { name = name };
            if (type == typeof(AnimationClip)) return new AnimationClip(name, 1f);
            return null;
        }
    }
}
