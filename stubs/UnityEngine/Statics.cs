// Stand-in for the Unity engine: Time, Debug, Resources, PlayerPrefs, Application, SceneManager and Assert.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)StandIn.s_Time;
        public static float unscaledTime => (float)StandIn.s_Unscaled;
        public static float realtimeSinceStartup => (float)StandIn.s_Unscaled;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    // One line to standard output, read at call time.
    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogWarning(object message) => Console.Out.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogException(Exception exception) => StandIn.LogException(exception);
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
        public static Object Load(string path) => Load<Object>(path);
    }

    // Kept in memory only.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();
        static T Get<T>(string key, T fallback) => s_Values.TryGetValue(key, out var v) && v is T t ? t : fallback;
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static void SetInt(string key, int value) => s_Values[key] = value;
        public static void SetFloat(string key, float value) => s_Values[key] = value;
        public static void SetString(string key, string value) => s_Values[key] = value;
        public static bool HasKey(string key) => s_Values.ContainsKey(key);
        public static void DeleteKey(string key) => s_Values.Remove(key);
        public static void DeleteAll() => s_Values.Clear();
        public static void Save() { }
    }

    public static class Application
    {
        internal static string s_StreamingAssets;
        public static string streamingAssetsPath => s_StreamingAssets ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static bool isPlaying => true;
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
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition) Debug.LogError("Assertion failed. " + message);
        }
        public static void IsNotNull(object value, string message = null) => IsTrue(value != null && !(value is Object o && !o), message);
    }
}
