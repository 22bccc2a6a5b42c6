// Stand-in for the Unity engine: WaitForEndOfFrame, a coroutine's wait for the end of the frame.
namespace UnityEngine
{
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
