// Stand-in for the Unity engine: Animator (it remembers the state last asked to play).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        // The state last asked for with Play (stand-in only, for the host to read).
        public string CurrentState { get; private set; }
        public void Play(string stateName) => CurrentState = stateName;
    }
}
