// Stand-in for the Unity engine: Collider, the unused 3-D collider.
namespace UnityEngine
{
    public class Collider : Component { }
}
