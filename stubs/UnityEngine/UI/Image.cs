// Stand-in for the Unity engine: Image (UnityEngine.UI), a UI graphic that shows a sprite.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }

        // The size of the sprite in pixels (at 100 pixels a unit).
        public void SetNativeSize()
        {
            if (sprite != null) rectTransform.sizeDelta = sprite.rect.size * (100f / sprite.pixelsPerUnit);
        }
    }
}
