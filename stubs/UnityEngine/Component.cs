// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour with their wake/enable life cycle.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;
        public override string name { get => m_GameObject.name; set => m_GameObject.name = value; }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        // Clears engine state a clone must not share with its original.
        internal virtual void ResetClone() { }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                (this as MonoBehaviour)?.Sync();
            }
        }
        public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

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
