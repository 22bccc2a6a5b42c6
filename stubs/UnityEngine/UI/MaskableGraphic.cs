// Stand-in for the Unity engine: MaskableGraphic (UnityEngine.UI).
namespace UnityEngine.UI
{
    public class MaskableGraphic : Graphic { }
}
