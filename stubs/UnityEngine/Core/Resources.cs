// Stand-in for the Unity engine's Resources: prefabs from the table the host fills; a sprite, clip or
// texture that no table holds is a blank placeholder named after its path.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Engine.Prefab(path); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            GameObject prefab = Engine.Prefab(path);
            if (prefab != null)
            {
                if (type.IsInstanceOfType(prefab)) return prefab;
                if (typeof(Component).IsAssignableFrom(type)) return prefab.GetComponent(type);
            }
            return Placeholders.Make(type, path);
        }
    }
}
