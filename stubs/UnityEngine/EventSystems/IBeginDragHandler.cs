// Stand-in for the Unity engine: IBeginDragHandler (UnityEngine.EventSystems), the handler of a drag's start.
namespace UnityEngine.EventSystems
{
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
}
