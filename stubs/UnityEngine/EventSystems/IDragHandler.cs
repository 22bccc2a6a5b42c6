// Stand-in for the Unity engine: IDragHandler (UnityEngine.EventSystems), the handler of a drag's moves.
namespace UnityEngine.EventSystems
{
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
}
