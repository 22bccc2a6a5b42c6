// Stand-in for the Unity engine: RectTransform, a UI transform.
namespace UnityEngine
{
    // A UI transform: anchoredPosition is the local x, y; sizeDelta a stored size.
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get => new Vector2(m_Pos.x, m_Pos.y);
            set => m_Pos = new Vector3(value.x, value.y, m_Pos.z);
        }
    }
}
