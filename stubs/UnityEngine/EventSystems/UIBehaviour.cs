// Stand-in for the Unity engine: UIBehaviour (UnityEngine.EventSystems), the base of the UI components.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}
