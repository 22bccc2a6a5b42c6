// Stand-in for the Unity engine: IPointerClickHandler (UnityEngine.EventSystems), the handler of a pointer click.
namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
}
