// Stand-in for the Unity engine: Camera (orthographic screen/world mapping).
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
}
