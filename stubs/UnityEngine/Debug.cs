// Stand-in for the Unity engine: Debug, errors logged to standard output.
using System;

namespace UnityEngine
{
    // One line to standard output, read at call time.
    public static class Debug
    {
        public static void LogError(object message) => Console.Out.WriteLine("Error: " + message);
    }
}
