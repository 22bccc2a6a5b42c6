// Stand-in for DOTween: the base of every tween (delay, loops, completion, kill).
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal const float Eps = 1e-4f;

        internal Object m_Target;
        internal float m_Delay;
        internal int m_Loops = 1;
        internal int m_LoopsDone;
        internal Ease m_Ease = Ease.OutQuad;
        internal TweenCallback m_OnComplete;
        internal bool m_Nested;
        internal bool m_Started;
        internal bool m_Done;
        internal bool m_Killed;
        internal int m_Frame;
        float m_Waited;

        internal Tween(Object target)
        {
            m_Target = target;
            m_Frame = Time.frameCount;
            TweenRunner.Add(this);
        }

        // Reads the start values.
        protected abstract void Begin();

        // Plays the current loop on by dt; true when the loop has ended, dt then holds the time left.
        protected abstract bool StepLoop(ref float dt);

        // Back to the beginning of a loop, values included.
        protected abstract void Reset();

        // Jumps to the end of the current loop.
        protected abstract void Finish();

        internal bool TargetGone
        {
            get { return (object)m_Target != null && !m_Target; }
        }

        internal void Step(ref float dt)
        {
            if (m_Done)
            {
                return;
            }
            if (TargetGone)
            {
                Stop(false);
                return;
            }
            if (m_Waited < m_Delay)
            {
                m_Waited += dt;
                if (m_Waited < m_Delay - Eps)
                {
                    dt = 0;
                    return;
                }
                dt = System.Math.Max(0, m_Waited - m_Delay);
                m_Waited = m_Delay;
            }
            if (!m_Started)
            {
                m_Started = true;
                Begin();
            }
            float before = dt;
            while (StepLoop(ref dt) && !m_Done)
            {
                if (++m_LoopsDone == m_Loops)
                {
                    Complete();
                    return;
                }
                Reset();
                // A loop of no length would spin for ever within one frame.
                if (dt >= before)
                {
                    return;
                }
                before = dt;
            }
        }

        // Back to the state before the first frame (a sequence restarting its parts); start values are kept.
        internal void Rewind()
        {
            m_Waited = 0;
            m_LoopsDone = 0;
            m_Done = false;
            Reset();
        }

        internal void Stop(bool complete)
        {
            if (m_Done)
            {
                return;
            }
            if (complete && !TargetGone)
            {
                if (!m_Started)
                {
                    m_Started = true;
                    Begin();
                }
                Finish();
                Complete();
                return;
            }
            m_Done = m_Killed = true;
        }

        void Complete()
        {
            m_Done = true;
            if (m_OnComplete != null)
            {
                m_OnComplete();
            }
        }
    }
}
