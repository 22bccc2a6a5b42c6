// Stand-in for the Unity engine: CustomYieldInstruction, a coroutine's wait while keepWaiting is true.
namespace UnityEngine
{
    // Waits while keepWaiting is true (checked once a frame).
    public abstract class CustomYieldInstruction : YieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }
}
