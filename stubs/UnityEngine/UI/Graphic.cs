// Stand-in for the Unity engine: Graphic (UnityEngine.UI), the base of the UI graphics. Nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform => m_GameObject.ToRect();
    }
}
