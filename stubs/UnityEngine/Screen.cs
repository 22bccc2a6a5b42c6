// Stand-in for the Unity engine: Screen, the size of the screen in pixels.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; internal set; } = 1136;
        public static int height { get; internal set; } = 768;
    }
}
