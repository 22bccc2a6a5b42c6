// Stand-in for the Unity engine: an empty Assert (UnityEngine.Assertions).
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
