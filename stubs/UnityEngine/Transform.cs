// Stand-in for the Unity engine: Transform (parent chain, local and world values).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        // The place in the hierarchy and the local values; a Transform replaced by a RectTransform shares
        // them with it, so references kept to the old one still work.
        internal sealed class Node
        {
            public Transform parent;
            public List<Transform> children = new List<Transform>();
            public Vector3 pos, scale = Vector3.one;
            public Quaternion rot = Quaternion.identity;
        }
        internal Node n = new Node();
        internal Transform m_Parent { get => n.parent; set => n.parent = value; }
        internal List<Transform> m_Children => n.children;
        internal Vector3 m_Pos { get => n.pos; set => n.pos = value; }
        internal Quaternion m_Rot { get => n.rot; set => n.rot = value; }
        internal Vector3 m_Scale { get => n.scale; set => n.scale = value; }

        internal override void ResetClone() => n = new Node { pos = n.pos, rot = n.rot, scale = n.scale };

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root
        {
            get
            {
                var t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }
        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];

        // "a/b" walks down by child names.
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.m_Children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        bool IsChildOf(Transform p)
        {
            p = p?.m_GameObject.m_Transform ?? p;
            for (var t = this; t != null; t = t.m_Parent) if (ReferenceEquals(t, p)) return true;
            return false;
        }

        void SetSiblingIndex(int index)
        {
            // With no parent this stub leaves the order unchanged, while Unity reorders the object
            // among its scene's root objects.
            if (m_Parent == null) return;
            var list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            p = p?.m_GameObject.m_Transform ?? p;
            if (ReferenceEquals(p, m_Parent) || (p != null && p.IsChildOf(this))) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Link(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                m_Scale = p == null ? scale : Vector3.Scale(scale, Inverse(p.lossyScale));
            }
            StandIn.Sync(m_GameObject);
        }

        // Moves this under p (last child) without touching values or messages.
        internal void Link(Transform p)
        {
            p = p?.m_GameObject.m_Transform ?? p;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
        }

        public Vector3 localPosition { get => m_Pos; set => m_Pos = value; }
        public Quaternion localRotation { get => m_Rot; set => m_Rot = value; }
        public Vector3 localScale { get => m_Scale; set => m_Scale = value; }
        public Vector3 localEulerAngles { get => m_Rot.eulerAngles; set => m_Rot = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent == null ? m_Pos : m_Parent.TransformPoint(m_Pos);
            set => m_Pos = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_Rot : m_Parent.rotation * m_Rot;
            set => m_Rot = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        /// <summary>
        /// Multiplies the scales axis by axis and ignores rotation, unlike Unity, whose lossy scale
        /// also changes when a rotated child sits under a parent scaled differently per axis.
        /// </summary>
        public Vector3 lossyScale => m_Parent == null ? m_Scale : Vector3.Scale(m_Parent.lossyScale, m_Scale);

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = m_Pos + m_Rot * Vector3.Scale(m_Scale, p);
            return m_Parent == null ? v : m_Parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_Parent != null) p = m_Parent.InverseTransformPoint(p);
            return Vector3.Scale(Quaternion.Inverse(m_Rot) * (p - m_Pos), Inverse(m_Scale));
        }

        // 1/s per axis; a zero axis stays zero.
        internal static Vector3 Inverse(Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
    }
}
