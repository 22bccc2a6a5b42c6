// Stand-in for the Unity engine: BoxCollider2D, a box that holds points and gives its bounds.
using System;

namespace UnityEngine
{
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
}
