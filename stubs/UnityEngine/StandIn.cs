// Stand-in for the Unity engine: the host's side of the player loop (frames, input, resources, scene
// requests) and the engine's bookkeeping of objects, messages, coroutines and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public static class StandIn
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<MonoBehaviour> s_Starts = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double due)> s_Doomed = new List<(Object, double)>();
        internal static readonly Dictionary<string, Object> s_Resources = new Dictionary<string, Object>();
        internal static double s_Time;
        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();

        // Called with the scene name when the game asks for a scene load.
        public static Action<string> SceneLoadRequested;
        public static string LastSceneRequested { get; internal set; }
        public static string StreamingAssetsPath { get => Application.streamingAssetsPath; set => Application.s_StreamingAssets = value; }

        // Live scene roots (inactive ones too, never assets), in creation order.
        public static IEnumerable<GameObject> RootObjects =>
            s_Objects.Where(g => g && g.m_Transform.m_Parent == null && !g.m_Asset).ToList();

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetMouse(Vector3 screenPosition, bool buttonDown)
        {
            Input.s_Position = screenPosition;
            Input.s_Button = buttonDown;
        }

        // A GameObject becomes a prefab asset: out of the scene, never woken; Instantiate gives live copies.
        public static void AddResource(string path, Object obj)
        {
            s_Resources[path] = obj;
            if (obj is GameObject go)
            {
                go.m_Transform.Link(null);
                go.m_Asset = true;
                Sync(go);
            }
        }

        // One frame in Unity's order.
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            s_Time += Time.deltaTime;
            Input.NextFrame();
            RunStarts();
            // Only Update is broadcast; Unity also runs FixedUpdate and LateUpdate each frame, and
            // this loop never calls them.
            Broadcast("Update");
            RunCoroutines(false);
            RunCoroutines(true);
            // Objects due for destruction go after the end-of-frame coroutines here, while Unity
            // destroys them before rendering, and so before WaitForEndOfFrame resumes.
            for (int i = 0; i < s_Doomed.Count; i++)
            {
                if (s_Doomed[i].due > s_Time + 1e-5) continue;
                var o = s_Doomed[i].obj;
                s_Doomed.RemoveAt(i--);
                DestroyNow(o);
            }
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
        }

        // Forgets everything: objects, coroutines, time, input, resources, PlayerPrefs, scene request.
        public static void Reset()
        {
            Clear();
            s_Time = 0;
            Time.frameCount = 0;
            Time.deltaTime = 0;
            Input.Clear();
            PlayerPrefs.DeleteAll();
            SetScreen(1136, 768);
            Application.s_StreamingAssets = null;
            // Random restarts from seed 0 on every reset, whereas Unity seeds it differently on
            // each launch.
            Random.InitState(0);
        }

        // Destroys every object (OnDisable/OnDestroy run) and forgets resources, coroutines and the scene request.
        public static void UnloadScene()
        {
            for (int pass = 0; pass < 10 && s_Objects.Any(g => g); pass++)
                foreach (var g in s_Objects.ToArray()) if (g && g.m_Transform.m_Parent == null) DestroyNow(g);
            Clear();
        }

        // What Reset and UnloadScene both forget: objects, coroutines, pending destruction, resources, scene request.
        static void Clear()
        {
            foreach (var g in s_Objects) Forget(g);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Starts.Clear();
            foreach (var c in s_Coroutines) c.Stop();
            s_Coroutines.Clear();
            s_Doomed.Clear();
            s_Resources.Clear();
            LastSceneRequested = null;
        }

        static void Forget(GameObject g)
        {
            g.m_Destroyed = true;
            foreach (var c in g.m_Components) c.m_Destroyed = true;
        }

        // Calls a message by name, declared on the most derived class that has it; errors are logged.
        internal static object Send(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!s_Messages.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly,
                        null, Type.EmptyTypes, null);
                s_Messages[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(b, null); }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static void LogException(Exception e)
        {
            var frames = (e.StackTrace ?? "").Split('\n').Select(s => Regex.Replace(s.Trim(), @" in .*[/\\]", " in "))
                .Where(s => s.Length > 0 && !s.StartsWith("at System.")).Take(3);
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + string.Join(" ", frames));
        }

        static void Broadcast(string message)
        {
            foreach (var b in s_Behaviours.ToArray())
                if (b.m_Started && b.m_Live && !b.m_Destroyed) Send(b, message);
        }

        // Start for each live behaviour not started yet; those woken meanwhile start in the same pass.
        static void RunStarts()
        {
            while (true)
            {
                var ready = s_Starts.Where(b => b.m_Live && !b.m_Destroyed).ToList();
                if (ready.Count == 0) break;
                s_Starts.RemoveAll(b => b.m_Destroyed || ready.Contains(b));
                foreach (var b in ready)
                {
                    if (b.m_Destroyed) continue;
                    if (!b.m_Live)
                    {
                        s_Starts.Add(b);
                        continue;
                    }
                    b.m_Started = true;
                    b.m_StartQueued = false;
                    if (Send(b, "Start") is IEnumerator e) b.StartCoroutine(e);
                }
                if (ready.All(b => !b.m_Started)) break;
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!b.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(b, routine);
            s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopRoutines(MonoBehaviour b, IEnumerator routine)
        {
            foreach (var c in s_Coroutines)
                if (ReferenceEquals(c.m_Owner, b) && (routine == null || ReferenceEquals(c.m_Routine, routine))) c.Stop();
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                if (!c.m_Owner)
                {
                    c.Stop();
                    continue;
                }
                bool ready;
                try { ready = endOfFrame ? c.m_Wait is WaitForEndOfFrame : c.Ready; }
                catch (Exception e)
                {
                    LogException(e);
                    c.Stop();
                    continue;
                }
                if (ready) c.Step();
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // Awake/OnEnable/OnDisable for the behaviours under go, after its activity may have changed.
        internal static void Sync(GameObject go)
        {
            foreach (var g in Tree(go))
                foreach (var c in g.m_Components.ToArray())
                    if (c is MonoBehaviour b) b.Sync();
        }

        static List<GameObject> Tree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
                foreach (var t in list[i].m_Transform.m_Children) list.Add(t.m_GameObject);
            return list;
        }

        internal static void DestroyLater(Object obj, float delay)
        {
            if (obj) s_Doomed.Add((obj, s_Time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go:
                    var all = Tree(go);
                    var behaviours = all.SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToList();
                    foreach (var b in behaviours)
                        if (b.m_Live && !b.m_Destroyed)
                        {
                            b.m_Live = false;
                            Send(b, "OnDisable");
                        }
                    foreach (var b in behaviours)
                    {
                        StopRoutines(b, null);
                        if (b.m_Awoken && !b.m_Destroyed) Send(b, "OnDestroy");
                    }
                    go.m_Transform.Link(null);
                    foreach (var g in all) Forget(g);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. Destroy the game object instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour mb)
                    {
                        if (mb.m_Live)
                        {
                            mb.m_Live = false;
                            Send(mb, "OnDisable");
                        }
                        StopRoutines(mb, null);
                        if (mb.m_Awoken) Send(mb, "OnDestroy");
                    }
                    c.m_GameObject.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }
    }
}
