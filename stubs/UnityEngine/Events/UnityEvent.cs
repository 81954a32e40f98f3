// Stand-in for Unity's UnityEngine.Events (headless engine stand-in): runtime listeners, and the
// calls a view sets (the inspector's persistent calls), e.g.
//   "onClick": { "m_PersistentCalls": [ { "target": "#", "methodName": "QuitButtonClick" } ] }
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>A call set in the inspector: the method of that name on the target object's scripts.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    /// <summary>
    /// The persistent calls, then the listeners added at runtime, called in order; a copy of the
    /// list is invoked.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] internal List<Delegate> m_Listeners = new List<Delegate>();

        protected void Add(Delegate d) { (m_Listeners ?? (m_Listeners = new List<Delegate>())).Add(d); }
        protected void Remove(Delegate d) { m_Listeners?.Remove(d); }
        public void RemoveAllListeners() { m_Listeners?.Clear(); }

        /// <summary>Sends the persistent calls; a call without a target is skipped, as in Unity.</summary>
        protected void InvokePersistent()
        {
            if (m_PersistentCalls == null) return;
            foreach (PersistentCall call in m_PersistentCalls.ToArray()) {
                GameObject go = call.target as GameObject ?? (call.target as Component)?.gameObject;
                if (go != null) go.SendMessage(call.methodName, null, SendMessageOptions.RequireReceiver);
            }
        }

        protected Delegate[] Snapshot() { return m_Listeners == null ? new Delegate[0] : m_Listeners.ToArray(); }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        public void RemoveListener(UnityAction call) { Remove(call); }
        public void Invoke() { InvokePersistent(); foreach (Delegate d in Snapshot()) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }
        public void Invoke(T0 arg0) { InvokePersistent(); foreach (Delegate d in Snapshot()) ((UnityAction<T0>)d)(arg0); }
    }
}
