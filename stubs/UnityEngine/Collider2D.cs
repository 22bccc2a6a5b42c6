// Stand-in for the Unity engine: Collider2D, the base of the 2-D colliders.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public virtual bool OverlapPoint(Vector2 point) => false;

        internal bool Hit(Vector2 point, int mask) =>
            m_Enabled && m_GameObject.activeInHierarchy && (mask & (1 << m_GameObject.layer)) != 0 && OverlapPoint(point);
    }
}
