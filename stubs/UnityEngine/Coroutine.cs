// Stand-in for the Unity engine: Coroutine, a running routine and the yield instruction it waits on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal object m_Wait;
        int m_Frame;
        double m_Until;
        List<Coroutine> m_Waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }

        internal void Stop() => m_Done = true;

        // Runs the routine up to its next yield and notes what it waits for.
        internal void Step()
        {
            bool more = false;
            try { more = m_Routine.MoveNext(); }
            catch (Exception e) { StandIn.LogException(e); }
            if (m_Done) return;
            if (!more)
            {
                m_Done = true;
                if (m_Waiters != null)
                    foreach (var w in m_Waiters) if (!w.m_Done && w.m_Wait == this && w.m_Owner) w.Step();
                return;
            }
            object y = m_Routine.Current;
            m_Frame = Time.frameCount;
            if (y is WaitForSeconds s) m_Until = StandIn.s_Time + s.m_Seconds;
            else if (y is IEnumerator e) y = StandIn.StartRoutine(m_Owner, e);
            m_Wait = y;
            if (y is Coroutine c && !c.m_Done) (c.m_Waiters ??= new List<Coroutine>()).Add(this);
        }

        // True when the wait noted by Step is over (end-of-frame waits are resumed separately).
        internal bool Ready
        {
            get
            {
                switch (m_Wait)
                {
                    case WaitForEndOfFrame _: return false;
                    case WaitForSeconds _: return Time.frameCount > m_Frame && StandIn.s_Time + 1e-5 >= m_Until;
                    case Coroutine c: return c.m_Done;
                    case CustomYieldInstruction ci: return Time.frameCount > m_Frame && !ci.keepWaiting;
                    default: return Time.frameCount > m_Frame;
                }
            }
        }
    }
}
