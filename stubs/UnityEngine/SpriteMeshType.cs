// Stand-in for the Unity engine: SpriteMeshType, the mesh a sprite is made with.
namespace UnityEngine
{
    public enum SpriteMeshType { FullRect, Tight }
}
