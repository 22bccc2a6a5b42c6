// Stand-in for the Unity engine: Time, the frame's delta time and count.
namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }
}
