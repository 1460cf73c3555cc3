// Stand-in for Unity's Transform: the GameObject tree with local position/rotation/scale and world maths
// (world = parent.rotation * (parent.lossyScale ⊙ local) + parent.position; no skew).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each transform's local position, rotation and scale with its parent and child lists,
    /// derives every world value on each read by walking up the parent chain, and on re-parenting
    /// moves the GameObject between parent and scene-root lists and reports any change in whether
    /// it is active in the hierarchy.
    /// </summary>
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        Vector3 m_localPosition = Vector3.zero;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;

        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale); }
        }
        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { m_localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }
        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { return rotation * Vector3.Scale(lossyScale, p) + position; }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x != 0 ? v.x / s.x : 0, s.y != 0 ? v.y / s.y : 0, s.z != 0 ? v.z / s.z : 0);
        }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) m_localRotation = m_localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
        public void LookAt(Transform target) { LookAt(target.position); }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            bool wasActive = m_gameObject.activeInHierarchy;
            if (m_parent != null) m_parent.m_children.Remove(this);
            else Runtime.RemoveRoot(m_gameObject);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            else if (!m_gameObject.m_isAsset) Runtime.AddRoot(m_gameObject);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                m_localScale = new Vector3(ps.x != 0 ? scale.x / ps.x : scale.x, ps.y != 0 ? scale.y / ps.y : scale.y, ps.z != 0 ? scale.z / ps.z : scale.z);
            }
            bool isActive = m_gameObject.activeInHierarchy;
            if (wasActive != isActive && m_gameObject.InScene) Runtime.OnActiveChanged(m_gameObject, isActive);
        }

        public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount { get { return m_children.Count; } }
        /// <summary>
        /// An index outside the child list throws the list's ArgumentOutOfRangeException here,
        /// whereas Unity throws a UnityException saying the transform child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return m_children[index]; }

        /// <summary>Child by name or by a "a/b/c" path below this transform (inactive children included).</summary>
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform found = null;
                foreach (Transform ch in t.m_children)
                    if (ch.m_gameObject.name == part && !ch.m_destroyed) { found = ch; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }
        public Transform FindChild(string name) { return Find(name); }
        public void DetachChildren()
        {
            foreach (Transform ch in m_children.ToArray()) ch.parent = null;
        }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
    }
}
