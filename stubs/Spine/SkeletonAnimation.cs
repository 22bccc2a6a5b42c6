// Stand-in for the Spine runtime: nothing is drawn; the behaviour remembers which animation plays and how fast.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public float timeScale = 1;

        public string AnimationName { get; set; }
    }
}
