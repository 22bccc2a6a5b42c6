// Stand-in for the Unity engine: IEventSystemHandler (UnityEngine.EventSystems), the base of the pointer event handlers.
namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
}
