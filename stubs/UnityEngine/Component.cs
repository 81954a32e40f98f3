// Stand-in for Unity's UnityEngine.Component and Behaviour (headless engine stand-in).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Something attached to a GameObject; its name and lookups are those of its GameObject.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;
        // Lifecycle state kept by the Engine.
        internal bool m_Awoken, m_Started, m_StartQueued, m_EnableCalled;

        public GameObject gameObject { get { return m_GameObject; } }

        // Hooks for the engine's own components (Animator, NavMeshAgent...).
        internal virtual void OnEngineEnable() { }
        internal virtual void OnEngineDisable() { }
        internal virtual void OnEngineAnimate() { }
        public Transform transform { get { return m_GameObject.transform; } }
        public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }
        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return m_GameObject.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { m_GameObject.GetComponents(results); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        /// <summary>
        /// An unhandled rejection reaches UnhandledException with a null sender (see
        /// ReportUnhandled); RSG passes the promise that Done was called on as the sender.
        /// </summary>
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentInChildren(type, includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { m_GameObject.GetComponentsInChildren(includeInactive, results); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>(bool includeInactive = false) { return m_GameObject.GetComponentInParent<T>(includeInactive); }
        public Component GetComponentInParent(Type type, bool includeInactive = false) { return m_GameObject.GetComponentInParent(type, includeInactive); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
    }

    /// <summary>A component that can be enabled and disabled; OnEnable/OnDisable follow.</summary>
    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Headless.Engine.OnEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled { get { return m_Enabled && m_Awoken && !m_Destroyed && m_GameObject.activeInHierarchy; } }
    }
}
