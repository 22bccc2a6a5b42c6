// Stand-in for DOTween: the hidden behaviour whose Update advances every live tween each frame.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class TweenRunner : MonoBehaviour
    {
        internal static readonly List<Tween> s_Tweens = new List<Tween>();
        static TweenRunner s_Runner;

        internal static void Add(Tween t)
        {
            if (!s_Runner)
            {
                // First use, or the scene that held the runner is gone: the old tweens go with it.
                foreach (Tween old in s_Tweens)
                {
                    old.m_Done = old.m_Killed = true;
                }
                s_Tweens.Clear();
                s_Runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            }
            s_Tweens.Add(t);
        }

        void Update()
        {
            // A tween made this frame starts moving next frame.
            foreach (Tween t in s_Tweens.ToArray())
            {
                float dt = Time.deltaTime;
                if (!t.m_Nested && t.m_Frame != Time.frameCount)
                {
                    t.Step(ref dt);
                }
            }
            s_Tweens.RemoveAll(t => t.m_Done || t.m_Nested);
        }
    }
}
