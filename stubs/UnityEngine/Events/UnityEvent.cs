// Stand-in for the Unity engine: UnityEvent and UnityEvent<T0> (UnityEngine.Events), lists of listeners to call.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Only listeners added in code are held here; Unity also calls the persistent listeners
        /// serialized with the event.
        /// </summary>
        readonly List<UnityAction> m_Calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void Invoke()
        {
            foreach (var c in m_Calls.ToArray()) c();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (var c in m_Calls.ToArray()) c(arg0);
        }
    }
}
