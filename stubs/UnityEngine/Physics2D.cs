// Stand-in for the Unity engine: 2-D colliders, point queries, layers (and the unused 3-D Collider).
using System;
using System.Linq;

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

    // A box of size (default 1 x 1) around offset, moved, turned and scaled with its object.
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;

        public override bool OverlapPoint(Vector2 point)
        {
            Vector3 s = transform.lossyScale;
            if (s.x == 0 || s.y == 0) return false;
            Vector3 p = transform.InverseTransformPoint(new Vector3(point.x, point.y, transform.position.z));
            return Math.Abs(p.x - offset.x) <= size.x / 2 && Math.Abs(p.y - offset.y) <= size.y / 2;
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 lo = new Vector3(float.MaxValue, float.MaxValue), hi = -lo;
                for (int i = 0; i < 4; i++)
                {
                    var c = transform.TransformPoint(new Vector3(offset.x + size.x * ((i & 1) - 0.5f), offset.y + size.y * ((i >> 1) - 0.5f)));
                    lo = new Vector3(Math.Min(lo.x, c.x), Math.Min(lo.y, c.y));
                    hi = new Vector3(Math.Max(hi.x, c.x), Math.Max(hi.y, c.y));
                }
                var b = new Bounds();
                b.SetMinMax(lo, hi);
                b.center = new Vector3(b.center.x, b.center.y, transform.position.z);
                return b;
            }
        }
    }

    public class Collider : Component { }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
    }

    // Hits are the enabled colliders on active objects that hold the point and whose layer is in the mask.
    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask = -1) =>
            StandIn.s_Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.m_Components.OfType<Collider2D>())
                .Where(c => c.Hit(point, layerMask)).OrderBy(c => c.transform.position.z).ToArray();
        // Tests the origin only (callers pass a zero-length ray).
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1) =>
            OverlapPointAll(origin, layerMask).Select(c => new RaycastHit2D { collider = c, point = origin }).ToArray();
    }

    [Serializable]
    public struct LayerMask
    {
        static readonly string[] s_Names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public int value { get; set; }

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(s_Names, layerName);
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }
}
