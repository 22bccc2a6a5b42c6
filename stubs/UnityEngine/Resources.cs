// Stand-in for the Unity engine: Resources, loading what the host registered.
namespace UnityEngine
{
    // What the host registered with StandIn.AddResource; an unknown path gives null.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            if (path == null || !StandIn.s_Resources.TryGetValue(path, out var o) || !o) return null;
            if (o is T t) return t;
            if (o is GameObject g && typeof(Component).IsAssignableFrom(typeof(T))) return g.GetComponent<T>();
            return null;
        }
    }
}
