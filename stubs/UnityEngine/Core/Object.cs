// Stand-in for the Unity engine's Object: names, destruction at the end of the frame, the rule that a
// destroyed object equals null, and Instantiate copying a whole object tree with its components' fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        int id = nextId++;
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }
        public HideFlags hideFlags { get; set; }
        public int GetInstanceID() { return id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override int GetHashCode() { return id; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            if (ReferenceEquals(b, null)) return !Alive(a);
            if (ReferenceEquals(a, null)) return !Alive(b);
            return false;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return Alive(o); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            Engine.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) { if (Alive(obj)) Engine.DestroyNow(obj); }
        internal virtual void OnDestroyed() { destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // The root of the whole tree is moved here even when target sits under a parent, while
            // Unity applies DontDestroyOnLoad only to root objects and warns otherwise.
            if (go != null) go.transform.root.gameObject.MoveToScene(Engine.DontDestroyScene);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (T t in FindObjectsOfType<T>()) return t;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (Component c in go.components) if (c is T t) found.Add(t);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Copy(original, null, false); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Copy(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Copy(original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Copy(original, null, false);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) { t.position = position; t.rotation = rotation; }
            return copy;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = Instantiate(original, position, rotation);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null) t.SetParent(parent, true);
            return copy;
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate<Object>(original, position, rotation); }

        static Object Copy(Object original, Transform parent, bool worldPositionStays)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject rootGo = original as GameObject ?? (original as Component)?.gameObject;
            if (rootGo == null)
            {
                Object clone = (Object)original.MemberwiseCloneObject();
                clone.id = nextId++;
                clone.name = original.name + "(Clone)";
                return clone;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<GameObject> sources = new List<GameObject>();
            Collect(rootGo.transform, sources);
            foreach (GameObject src in sources)
            {
                GameObject dst = (GameObject)RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
                dst.id = nextId++;
                map[src] = dst;
                foreach (Component c in src.components)
                {
                    Component cc = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                    cc.id = nextId++;
                    map[c] = cc;
                }
            }
            foreach (KeyValuePair<Object, Object> pair in map) CopyFields(pair.Key, pair.Value, map);
            GameObject root = (GameObject)map[rootGo];
            root.name = rootGo.name + "(Clone)";
            Vector3 pos = rootGo.transform.position;
            Quaternion rot = rootGo.transform.rotation;
            root.transform.parentTransform = null;
            foreach (GameObject src in sources)
            {
                GameObject dst = (GameObject)map[src];
                dst.prefab = false;
                dst.scene = Engine.ActiveSceneForNewObjects();
                Engine.Register(dst);
            }
            if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
            }
            else
            {
                root.transform.localPosition = pos;
                root.transform.localRotation = rot;
            }
            Engine.AwakeTree(root);
            return map[original];
        }

        static void Collect(Transform t, List<GameObject> into)
        {
            into.Add(t.gameObject);
            foreach (Transform child in t.children) Collect(child, into);
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static List<FieldInfo> Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out List<FieldInfo> list)) return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    list.Add(f);
            fieldCache[type] = list;
            return list;
        }

        /// <summary>
        /// Every instance field is copied, private and non-serialized ones included, and no field
        /// initializer runs on the copy, while Unity's Instantiate carries over only serialized
        /// fields and leaves the rest at their initial values.
        /// </summary>
        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                if (f.Name == nameof(id)) continue;
                f.SetValue(dst, CopyValue(f.GetValue(src), map));
            }
            dst.destroyed = false;
            // A copy is a new object: it gets its own Awake, OnEnable and Start.
            if (dst is Behaviour b) b.awoken = b.started = b.enabledCalled = false;
        }

        internal static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Coroutine || value is Delegate) return null;
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                // The new dictionary holds the same keys and values, none of them remapped to the
                // copy, while Unity does not copy dictionaries at all.
                return Activator.CreateInstance(type, value);
            }
            if (value is UnityEngine.Events.UnityEventBase ev) return ev.CopyFor(map);
            // Any other class instance is shared by reference between the original and the copy,
            // while Unity gives each copy its own instance of a serializable class field.
            return value;
        }

        object MemberwiseCloneObject() { return MemberwiseClone(); }
    }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }
}
