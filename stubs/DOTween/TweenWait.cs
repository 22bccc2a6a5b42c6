// Stand-in for DOTween: what WaitForCompletion gives; a coroutine yielding it waits while the tween runs.
using UnityEngine;

namespace DG.Tweening
{
    internal sealed class TweenWait : CustomYieldInstruction
    {
        readonly Tween m_Tween;

        internal TweenWait(Tween t)
        {
            m_Tween = t;
        }

        public override bool keepWaiting
        {
            get { return !m_Tween.m_Done; }
        }
    }
}
