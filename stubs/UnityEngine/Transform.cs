// Stand-in for Unity's UnityEngine.Transform (headless engine stand-in).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Headless;

namespace UnityEngine
{
    /// <summary>
    /// Position, rotation and scale of an object and its place in the hierarchy. World values are
    /// computed from the local ones up the parent chain.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        [SerializeField] private Vector3 m_LocalPosition = Vector3.zero;
        [SerializeField] private Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] private Vector3 m_LocalScale = Vector3.one;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }
        public bool hasChanged { get; set; }

        public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; hasChanged = true; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; hasChanged = true; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, point);
            return m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = m_Parent == null ? point : m_Parent.InverseTransformPoint(point);
            Vector3 v = Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition);
            return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
        }

        private static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public void Translate(Vector3 translation) { position += rotation * translation; }
        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 eulers) { localRotation = m_LocalRotation * Quaternion.Euler(eulers); }
        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition) { Vector3 d = worldPosition - position; if (d != Vector3.zero) rotation = Quaternion.LookRotation(d); }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>Moves this object under parent; with worldPositionStays its world pose is kept.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            Engine.Reparent(this, parent);
            if (worldPositionStays) {
                position = pos;
                rotation = rot;
                Vector3 ps = m_Parent == null ? Vector3.one : m_Parent.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy) Engine.OnActiveChanged(gameObject, !wasActive);
        }

        /// <summary>
        /// An index out of range throws ArgumentOutOfRangeException from the child list in this
        /// stub, unlike Unity, which throws a UnityException saying the child is out of bounds.
        /// </summary>
        public Transform GetChild(int index) { return m_Children[index]; }
        public int GetSiblingIndex() { return m_Parent == null ? Engine.RootIndex(this) : m_Parent.m_Children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            List<Transform> list = m_Parent == null ? Engine.RootList(this) : m_Parent.m_Children;
            if (list == null) return;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>Finds a child by name, or a descendant by a path of names separated by '/'.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/')) {
                t = t.m_Children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        /// <summary>Enumerates a copy of the children, so reparenting during the loop is safe.</summary>
        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            yield return this;
            foreach (Transform c in m_Children.ToArray()) foreach (Transform d in c.SelfAndDescendants()) yield return d;
        }

        internal IEnumerable<Transform> SelfAndAncestors()
        {
            for (Transform t = this; t != null; t = t.m_Parent) yield return t;
        }
    }
}
