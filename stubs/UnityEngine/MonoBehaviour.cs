// Stand-in for the Unity engine: MonoBehaviour with its wake/enable life cycle and its coroutines.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Live, m_Started, m_StartQueued;

        public Coroutine StartCoroutine(IEnumerator routine) => StandIn.StartRoutine(this, routine);
        public void StopAllCoroutines() => StandIn.StopRoutines(this, null);

        internal override void ResetClone() => m_Awoken = m_Live = m_Started = m_StartQueued = false;

        // Brings the messages up to date with the object's state: Awake the first time it is active in
        // the hierarchy, OnEnable/OnDisable as it goes live or not; an inactive object loses its coroutines.
        internal void Sync()
        {
            if (m_Destroyed || m_GameObject == null) return;
            bool active = m_GameObject.activeInHierarchy;
            if (active && !m_Awoken)
            {
                m_Awoken = true;
                StandIn.Send(this, "Awake");
                active = !m_Destroyed && m_GameObject.activeInHierarchy;
            }
            bool live = active && m_Enabled;
            if (live && !m_Live)
            {
                m_Live = true;
                if (!m_Started && !m_StartQueued)
                {
                    m_StartQueued = true;
                    StandIn.s_Starts.Add(this);
                }
                StandIn.Send(this, "OnEnable");
            }
            else if (!live && m_Live)
            {
                m_Live = false;
                StandIn.Send(this, "OnDisable");
            }
            if (!active) StandIn.StopRoutines(this, null);
        }
    }
}
