// Stand-in for UnityEngine.Transform and RectTransform: hierarchy, local and world position, rotation and scale.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Children = new List<Transform>();

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform stays where it is in this stub. Unity instead reorders it among the
            // scene's root objects.
            if ((object)m_Parent == null) return;
            List<Transform> list = m_Parent.m_Children;
            Engine.RemoveRef(list, this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        // Path of child names "a/b/c" below this transform, inactive ones included.
        public Transform Find(string n)
        {
            return Find(this, n.Split('/'), 0);
        }

        static Transform Find(Transform t, string[] parts, int i)
        {
            if (i == parts.Length) return t;
            if (parts[i].Length == 0) return Find(t, parts, i + 1);
            foreach (Transform child in t.m_Children)
            {
                if (child.m_GameObject.m_Name != parts[i]) continue;
                Transform found = Find(child, parts, i + 1);
                if ((object)found != null) return found;
            }
            return null;
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            for (Transform a = p; (object)a != null; a = a.m_Parent)
                if (ReferenceEquals(a, this)) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = m_GameObject.IsLive;
            if ((object)m_Parent != null) Engine.RemoveRef(m_Parent.m_Children, this);
            m_Parent = p;
            if ((object)p != null) p.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = (object)p == null ? Vector3.one : p.lossyScale;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            bool now = m_GameObject.IsLive;
            if (!was && now) Engine.ActivateTree(m_GameObject);
            else if (was && !now) Engine.DeactivateTree(m_GameObject);
        }

        // Links without keeping the world pose and without messages (used while building copies).
        internal void SetParentRaw(Transform p)
        {
            if ((object)m_Parent != null) Engine.RemoveRef(m_Parent.m_Children, this);
            m_Parent = p;
            if ((object)p != null) p.m_Children.Add(this);
        }

        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = (object)m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        // Product of the scales up the chain (rotation skew ignored).
        public Vector3 lossyScale
        {
            get
            {
                if ((object)m_Parent == null) return m_LocalScale;
                Vector3 p = m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }

        /// <summary>
        /// Internal in this stub, while Unity's TransformPoint is public.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = m_LocalRotation * new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z) + m_LocalPosition;
            return (object)m_Parent == null ? q : m_Parent.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 q = (object)m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            q = Quaternion.Inverse(m_LocalRotation) * (q - m_LocalPosition);
            return new Vector3(Div(q.x, m_LocalScale.x), Div(q.y, m_LocalScale.y), Div(q.z, m_LocalScale.z));
        }

        // Moves in the transform's own axes.
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }
    }

    // Anchors at the parent's centre: anchoredPosition is localPosition's x and y.
    public sealed class RectTransform : Transform
    {
        internal Vector2 m_SizeDelta = new Vector2(100, 100);
        internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        public RectTransform() { }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Rect rect
        {
            get { return new Rect(-m_Pivot.x * m_SizeDelta.x, -m_Pivot.y * m_SizeDelta.y, m_SizeDelta.x, m_SizeDelta.y); }
        }

        // Lower left corner relative to the anchor; setting it keeps the upper right corner.
        public Vector2 offsetMin
        {
            get { return new Vector2(m_LocalPosition.x - m_SizeDelta.x * m_Pivot.x, m_LocalPosition.y - m_SizeDelta.y * m_Pivot.y); }
            set
            {
                float maxX = m_LocalPosition.x + m_SizeDelta.x * (1 - m_Pivot.x);
                float maxY = m_LocalPosition.y + m_SizeDelta.y * (1 - m_Pivot.y);
                m_SizeDelta = new Vector2(maxX - value.x, maxY - value.y);
                m_LocalPosition = new Vector3(value.x + m_SizeDelta.x * m_Pivot.x, value.y + m_SizeDelta.y * m_Pivot.y, m_LocalPosition.z);
            }
        }
    }
}
