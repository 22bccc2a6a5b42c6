// Stand-in for the Unity engine: Physics2D, 2-D point queries against the colliders.
using System.Linq;

namespace UnityEngine
{
    // Hits are the enabled colliders on active objects that hold the point and whose layer is in the mask.
    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = -1) =>
            StandIn.s_Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<Collider2D>())
                .Where(c => c.Hit(point, layerMask)).OrderBy(c => c.transform.position.z).ToArray();
        // Tests the origin only (callers pass a zero-length ray).
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) =>
            OverlapPointAll(origin, layerMask).Select(c => new RaycastHit2D { collider = c }).ToArray();
    }
}
