// Stand-in for Unity's UnityEngine.Events (headless engine stand-in): runtime listeners only.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>Listeners added at runtime, called in order; a copy of the list is invoked.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Listeners = new List<Delegate>();

        protected void Add(Delegate d) { (m_Listeners ?? (m_Listeners = new List<Delegate>())).Add(d); }
        protected void Remove(Delegate d) { m_Listeners?.Remove(d); }
        public void RemoveAllListeners() { m_Listeners?.Clear(); }
        public int GetPersistentEventCount() { return 0; }
        protected Delegate[] Snapshot() { return m_Listeners == null ? new Delegate[0] : m_Listeners.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
    }
}
