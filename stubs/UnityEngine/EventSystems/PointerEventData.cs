// Stand-in for the Unity engine: PointerEventData (UnityEngine.EventSystems); the host delivers pointer events itself.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position { get; set; }
    }
}
