// Stand-in for the Unity engine: PlayerPrefs (kept in memory only).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// GetInt gives defaultValue when the key holds no int.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static T Get<T>(string key, T fallback) => s_Values.TryGetValue(key, out var v) && v is T t ? t : fallback;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => s_Values[key] = value;
        public static void DeleteAll() => s_Values.Clear();
        public static void Save() { }
    }
}
