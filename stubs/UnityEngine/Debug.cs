// Stand-in for the Unity engine: Debug, errors logged as one line each to standard output (read at call time).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
    }
}
