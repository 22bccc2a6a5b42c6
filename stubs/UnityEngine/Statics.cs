// Stand-in for the Unity engine: Time, Debug, Resources, PlayerPrefs, Application, SceneManager and an empty Assertions namespace.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    // One line to standard output, read at call time.
    public static class Debug
    {
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
    }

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

    // Kept in memory only.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static T Get<T>(string key, T fallback) => s_Values.TryGetValue(key, out var v) && v is T t ? t : fallback;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static void SetInt(string key, int value) => s_Values[key] = value;
        public static void DeleteAll() => s_Values.Clear();
        public static void Save() { }
    }

    public static class Application
    {
        internal static string s_StreamingAssets;
        public static string streamingAssetsPath => s_StreamingAssets ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
    }
}

namespace UnityEngine.SceneManagement
{
    // A load request is handed to the host.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            StandIn.LastSceneRequested = sceneName;
            StandIn.SceneLoadRequested?.Invoke(sceneName);
        }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert { }
}
