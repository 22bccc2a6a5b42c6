// Stand-in for the Unity engine: LineTextureMode, how a line renderer lays out its texture.
namespace UnityEngine
{
    public enum LineTextureMode { Stretch }
}
