// Stand-in for the Unity engine's Transform and RectTransform: parent, children, local and world
// position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;

        internal void CopyHierarchyFrom(Transform old)
        {
            parentTransform = old.parentTransform;
            children = old.children;
            localPos = old.localPos; localRot = old.localRot; localScl = old.localScl;
            foreach (Transform c in children) c.parentTransform = this;
            if (parentTransform != null)
            {
                int i = parentTransform.children.IndexOf(old);
                if (i >= 0) parentTransform.children[i] = this;
            }
        }

        public Transform parent
        {
            get { return Alive(parentTransform) ? parentTransform : null; }
            set { SetParent(value, true); }
        }
        public Transform root { get { Transform t = this; while (t.parent != null) t = t.parent; return t; } }
        public int childCount { get { children.RemoveAll(c => c.destroyed); return children.Count; } }
        public Transform GetChild(int index) { children.RemoveAll(c => c.destroyed); return children[index]; }
        public IEnumerator GetEnumerator() { children.RemoveAll(c => c.destroyed); return new List<Transform>(children).GetEnumerator(); }

        public void SetParent(Transform newParent) { SetParent(newParent, true); }
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            List<Behaviour> before = Engine.ActiveBehaviours(gameObject);
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
                if (newParent.gameObject.scene.handle != gameObject.scene.handle) gameObject.MoveToScene(newParent.gameObject.scene);
            }
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = newParent != null ? newParent.lossyScale : Vector3.one;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy) Engine.ActivationChanged(gameObject, before);
        }
        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        /// <summary>
        /// Every root object gives 0 here and SetSiblingIndex leaves roots alone; Unity orders root
        /// objects within their scene.
        /// </summary>
        public int GetSiblingIndex() { return parentTransform != null ? parentTransform.children.IndexOf(this) : 0; }
        public void SetSiblingIndex(int index)
        {
            if (parentTransform == null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Max(0, Math.Min(index, parentTransform.children.Count)), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void DetachChildren() { foreach (Transform c in new List<Transform>(children)) c.SetParent(null, true); }
        public bool IsChildOf(Transform other) { for (Transform t = this; t != null; t = t.parent) if (t == other) return true; return false; }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in current.children) if (!c.destroyed && c.name == part) { next = c; break; }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = Unit(value); } }
        /// <summary>The engine keeps rotations normalised; a zero quaternion (new Quaternion()) becomes the identity.</summary>
        static Quaternion Unit(Quaternion q)
        {
            float m = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return m < 1e-6f ? Quaternion.identity : new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m);
        }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parent != null ? parent.TransformPoint(localPos) : localPos; }
            set { localPos = parent != null ? parent.InverseTransformPoint(value) : value; }
        }
        public Quaternion rotation
        {
            get { return parent != null ? parent.rotation * localRot : localRot; }
            set { localRot = Unit(parent != null ? Quaternion.Inverse(parent.rotation) * value : value); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = localScl;
                for (Transform p = parent; p != null; p = p.parent) s = Vector3.Scale(s, p.localScl);
                return s;
            }
        }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(p, lossyScale); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(local.x, s.x), Div(local.y, s.y), Div(local.z, s.z));
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }
        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRot = localRot * q;
            else rotation = q * rotation;
        }
        public void Rotate(Vector3 axis, float angle) { localRot = localRot * Quaternion.AngleAxis(angle, axis); }
        /// <summary>Turns the transform by angle degrees about the world axis through point.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        internal new T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) return default(T);
            T own = gameObject.GetComponent<T>();
            if (own != null) return own;
            foreach (Transform c in children)
            {
                if (c.destroyed) continue;
                T found = c.GetComponentInChildren<T>(includeInactive);
                if (found != null) return found;
            }
            return default(T);
        }
        internal new T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            AddComponentsInChildren(list, includeInactive);
            return list.ToArray();
        }
        void AddComponentsInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy) return;
            list.AddRange(gameObject.GetComponents<T>());
            foreach (Transform c in children) if (!c.destroyed) c.AddComponentsInChildren(list, includeInactive);
        }
        internal new T GetComponentInParent<T>()
        {
            for (Transform t = this; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        /// <summary>
        /// Taken straight from localPosition, without regard to anchors or pivot as Unity measures
        /// it.
        /// </summary>
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Kept apart from sizeDelta and anchoredPosition here; in Unity setting either side
        /// changes the others.
        /// </summary>
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }
        /// <summary>
        /// Sized from sizeDelta alone; in Unity stretched anchors add the parent's size to it.
        /// </summary>
        public Rect rect { get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); } }
        public void SetSizeWithCurrentAnchors(RectTransform.Axis axis, float size)
        {
            // Sets sizeDelta whatever the anchors; Unity works out sizeDelta from the anchors so
            // that rect gets this size.
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size);
        }
        public enum Axis { Horizontal, Vertical }
    }

    public enum Space { World, Self }
}
