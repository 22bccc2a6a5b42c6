// Stand-in for the Unity engine: RaycastHit2D, a collider hit by a 2-D ray.
namespace UnityEngine
{
    public struct RaycastHit2D
    {
        public Collider2D collider;
    }
}
