// Stand-in for the Unity engine: IEndDragHandler (UnityEngine.EventSystems), the handler of a drag's end.
namespace UnityEngine.EventSystems
{
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
