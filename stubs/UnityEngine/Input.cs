// Stand-in for the Unity engine: Input, the mouse as the host sets it (no touches).
namespace UnityEngine
{
    // The mouse as the host sets it; Down/Up hold for the frame that follows the change. No touches.
    public static class Input
    {
        internal static Vector3 s_Position;
        internal static bool s_Button, s_Last, s_Down, s_Up;

        public static Vector3 mousePosition => s_Position;
        public static int touchCount => 0;
        public static bool GetMouseButton(int button) => button == 0 && s_Button;
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;

        internal static void NextFrame()
        {
            s_Down = s_Button && !s_Last;
            s_Up = !s_Button && s_Last;
            s_Last = s_Button;
        }
        internal static void Clear()
        {
            s_Position = Vector3.zero;
            s_Button = s_Last = s_Down = s_Up = false;
        }
    }
}
