// Stand-in for the Unity engine (not Unity's code): Transform and RectTransform, a hierarchy of
// local position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Unity exposes localPosition, localRotation and localScale as properties; in this stub
        /// they are plain public fields, so assigning them runs no code.
        /// </summary>
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
        internal IEnumerable<Transform> SelfAndDescendants() { yield return this; foreach (var c in children.ToList()) foreach (var d in c.SelfAndDescendants()) yield return d; }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this.m_Parent) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = p;
            if (p != null) { p.children.Add(this); if (!gameObject.isAsset) gameObject.MoveToScene(p.gameObject.scene); }
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy) Engine.ActiveChanged(gameObject, !wasActive);
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }
        public void SetAsLastSibling() { if (m_Parent != null) { m_Parent.children.Remove(this); m_Parent.children.Add(this); } }
        public void DetachChildren() { foreach (var c in children.ToList()) c.SetParent(null); }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 lossyScale
        {
            get { var s = m_Parent == null ? Vector3.one : m_Parent.lossyScale; return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z); }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>
        /// TransformPoint and InverseTransformPoint are internal in this stub, while Unity's are
        /// public, so code outside this assembly cannot call them here.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p)
        {
            var s = new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
            var local = localPosition + localRotation * s;
            return m_Parent == null ? local : m_Parent.TransformPoint(local);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            var local = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRotation) * (local - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part && !c.destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.Self ? rotation * translation : translation;
        }
        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotation * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle, Space relativeTo)
        {
            var q = Quaternion.AngleAxis(angle, relativeTo == Space.Self ? rotation * axis : axis);
            rotation = q * rotation;
        }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
        }
    }

    // A UI rectangle: anchored position is its local position, the rectangle is sizeDelta around
    // a pivot in the centre.
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public void GetLocalCorners(Vector3[] corners)
        {
            float w = sizeDelta.x / 2, h = sizeDelta.y / 2;
            corners[0] = new Vector3(-w, -h, 0); corners[1] = new Vector3(-w, h, 0);
            corners[2] = new Vector3(w, h, 0); corners[3] = new Vector3(w, -h, 0);
        }
    }
}
