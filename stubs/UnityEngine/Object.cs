// Stand-in for the Unity engine: Object, the root of engine objects (null after destruction, cloning, lookups).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextId;
        static readonly MethodInfo s_Shallow = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        internal bool m_Destroyed;
        int m_Id = ++s_NextId;
        string m_Name = "";

        public virtual string name { get => m_Name; set => m_Name = value; }
        public override string ToString() => this ? name + " (" + GetType().FullName + ")" : "null";
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other == null && m_Destroyed);
        public override int GetHashCode() => m_Id;

        // Unity's null: a destroyed object equals null and tests false.
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, null)) return !b;
            if (ReferenceEquals(b, null)) return !a;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static void Destroy(Object obj, float t = 0f) => StandIn.DestroyLater(obj, t);
        public static void DestroyObject(Object obj, float t = 0f) => StandIn.DestroyLater(obj, t);
        /// <summary>
        /// allowDestroyingAssets is ignored here, so assets are destroyed without it, while Unity
        /// refuses to destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => StandIn.DestroyNow(obj);

        // Live objects on active GameObjects, never assets.
        public static T[] FindObjectsOfType<T>() where T : Object =>
            StandIn.s_Objects.Where(g => g.activeInHierarchy)
                .SelectMany(g => new Object[] { g }.Concat(g.m_Components)).OfType<T>().ToArray();

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent);

        internal Object Shallow()
        {
            var o = (Object)s_Shallow.Invoke(this, null);
            o.m_Id = ++s_NextId;
            o.m_Destroyed = false;
            return o;
        }

        static T Clone<T>(T original, Transform parent) where T : Object
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject go = CloneTree(src, map);
            go.name = src.name + "(Clone)";
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
                CopyFields(c, c.GetType(), map);
            Transform t = go.m_Transform, st = src.m_Transform;
            if (parent == null)
            {
                t.m_Pos = st.position;
                t.m_Rot = st.rotation;
            }
            else
            {
                t.Link(parent);
            }
            StandIn.Sync(go);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = (GameObject)src.Shallow();
            go.m_Asset = false;
            go.m_Components = new List<Component>();
            map[src] = go;
            StandIn.s_Objects.Add(go);
            foreach (var c in src.m_Components)
            {
                // The shallow copy carries every field, private ones without [SerializeField]
                // included, while Unity's Instantiate copies only serialized fields and leaves the
                // rest at their initial values.
                var n = (Component)c.Shallow();
                n.ResetClone();
                go.Attach(n);
                map[c] = n;
                if (n is MonoBehaviour b) StandIn.s_Behaviours.Add(b);
            }
            go.m_Transform = (Transform)map[src.m_Transform];
            foreach (var child in src.m_Transform.m_Children)
            {
                var ct = CloneTree(child.gameObject, map).m_Transform;
                ct.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(ct);
            }
            return go;
        }

        // Copies the fields declared below the engine's base classes; references into the cloned
        // hierarchy point to their counterparts, arrays and lists are new.
        static void CopyFields(object target, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour)
                && t != typeof(object); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Delegates are not serialized: a clone starts with no subscribers.
                    object v = f.GetValue(target), n = v is Delegate ? null : CopyValue(v, map);
                    if (!ReferenceEquals(v, n)) f.SetValue(target, n);
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            // A UnityEvent listener bound to an object of the cloned hierarchy is bound to its
            // counterpart, as serialized listeners are.
            if (v is Delegate d)
                return d.Target is Object to && map.TryGetValue(to, out var dt) && d.GetInvocationList().Length == 1
                    ? Delegate.CreateDelegate(t, dt, d.Method) : v;
            if (t.IsValueType || v is string) return v;
            // The map keeps shared references and cycles among plain objects, whereas Unity's
            // serializer writes each plain [Serializable] object inline, so a Unity clone gets a
            // separate copy for each field.
            if (map.TryGetValue(v, out var done)) return done;
            if (v is Array a && a.Rank == 1)
            {
                var n = (Array)a.Clone();
                map[v] = n;
                for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (var item in (IList)v) n.Add(CopyValue(item, map));
                return n;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System"))
            {
                object n = s_Shallow.Invoke(v, null);
                map[v] = n;
                CopyFields(n, t, map);
                return n;
            }
            // Other objects, dictionaries among them, stay shared with the original here; in Unity
            // a field the serializer skips starts from its initializer in the clone.
            return v;
        }
    }
}
