// Stand-in for the Unity engine: GameObject, a named holder of components in the hierarchy.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true, m_Asset;
        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            m_Transform = new Transform();
            Attach(m_Transform);
            StandIn.s_Objects.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_Destroyed && ActiveChain && !m_Transform.root.gameObject.m_Asset;

        // activeSelf of this object and all its parents, assets included.
        internal bool ActiveChain
        {
            get
            {
                for (var t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            StandIn.Sync(this);
        }

        public static GameObject Find(string name)
        {
            // The leading '/' is dropped here, so the first name may match a child object as well,
            // whereas in Unity a leading '/' restricts the search to root objects.
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var g in StandIn.s_Objects.ToArray())
            {
                if (g.name != parts[0] || !g.activeInHierarchy) continue;
                if (parts.Length == 1) return g;
                var t = g.m_Transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return type == typeof(RectTransform) ? ToRect() : m_Transform;
            if (typeof(UI.Graphic).IsAssignableFrom(type)) ToRect();
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour b)
            {
                StandIn.s_Behaviours.Add(b);
                b.Sync();
            }
            return c;
        }

        // A UI object's Transform becomes a RectTransform sharing its place, values and children; the old
        // Transform stays usable as another handle on the same data.
        internal RectTransform ToRect()
        {
            if (m_Transform is RectTransform r) return r;
            var old = m_Transform;
            r = new RectTransform { m_GameObject = this, n = old.n };
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = r;
            foreach (var c in r.m_Children) c.m_Parent = r;
            m_Components[m_Components.IndexOf(old)] = r;
            m_Transform = r;
            return r;
        }

        public T GetComponent<T>()
        {
            // Asking for a RectTransform turns a plain Transform into one here, while Unity
            // returns null for an object that has only a Transform.
            if (typeof(T) == typeof(RectTransform)) return (T)(object)ToRect();
            foreach (var c in m_Components) if (c is T t) return t;
            return default;
        }
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }
        static void Collect<T>(GameObject g, bool all, List<T> found)
        {
            if (!all && !g.ActiveChain) return;
            found.AddRange(g.m_Components.OfType<T>());
            foreach (var c in g.m_Transform.m_Children) Collect(c.m_GameObject, all, found);
        }
        public T GetComponentInParent<T>()
        {
            // Inactive objects are searched too here, while Unity's GetComponentInParent without
            // includeInactive skips components on inactive GameObjects.
            for (var t = m_Transform; t != null; t = t.m_Parent)
            {
                var c = t.m_GameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }
}
