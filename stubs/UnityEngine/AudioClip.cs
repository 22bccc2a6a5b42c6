// Stand-in for the Unity engine: AudioClip (an empty asset).
namespace UnityEngine
{
    public class AudioClip : Object { }
}
