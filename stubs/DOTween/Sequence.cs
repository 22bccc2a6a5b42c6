// Stand-in for DOTween: tweens, intervals and callbacks played one after another.
using System.Collections.Generic;

namespace DG.Tweening
{
    public sealed class Sequence : Tween
    {
        readonly List<Tween> m_Items = new List<Tween>();
        int m_Index;

        internal Sequence() : base(null)
        {
        }

        // The sequence plays t from now on; it leaves the list of tweens that run on their own.
        internal Sequence Add(Tween t)
        {
            t.m_Nested = true;
            m_Items.Add(t);
            return this;
        }

        protected override void Begin()
        {
        }

        protected override bool StepLoop(ref float dt)
        {
            for (; m_Index < m_Items.Count; m_Index++)
            {
                Tween t = m_Items[m_Index];
                t.Step(ref dt);
                if (t.m_Killed)
                {
                    Stop(false);
                }
                if (!t.m_Done || m_Done)
                {
                    return false;
                }
            }
            return true;
        }

        protected override void Reset()
        {
            m_Index = 0;
            // Backwards, so that the earliest part's start values win.
            for (int i = m_Items.Count - 1; i >= 0; i--)
            {
                m_Items[i].Rewind();
            }
        }

        protected override void Finish()
        {
            for (; m_Index < m_Items.Count; m_Index++)
            {
                m_Items[m_Index].Stop(true);
            }
        }
    }
}
