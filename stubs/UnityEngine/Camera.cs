// Stand-in for the Unity engine: Camera (orthographic screen/world mapping), Screen and Input.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 3.84f;

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (var g in StandIn.s_Objects)
                    if (g.tag == "MainCamera" && g.activeInHierarchy)
                        foreach (var c in g.m_Components) if (c is Camera cam && cam.enabled) return cam;
                return null;
            }
        }

        // Screen pixels per world unit: the screen's height spans twice the orthographic size.
        float Scale => Screen.height / (2f * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) / Scale, c.y + (p.y - Screen.height / 2f) / Scale, p.z + c.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * Scale + Screen.width / 2f, (p.y - c.y) * Scale + Screen.height / 2f, p.z - c.z);
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1136;
        public static int height { get; internal set; } = 768;
    }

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
