// Stand-in for the Unity engine: Text (UnityEngine.UI), a UI graphic that holds a string.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }
}
