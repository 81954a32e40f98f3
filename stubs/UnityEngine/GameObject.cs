// Stand-in for Unity's UnityEngine.GameObject (headless engine stand-in).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Headless;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// A node of the scene: a Transform and its components. Lifecycle messages are sent by the Engine.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal SceneData m_Scene;      // set on root objects; null for assets (prefabs)
        internal bool m_IsAsset;
        private Transform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Engine.Register(this);
            foreach (Type t in components) {
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
            }
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy { get { return m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); } }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Scene scene { get { return new Scene(transform.root.gameObject.m_Scene); } }

        internal void ReplaceTransform(Transform t)
        {
            t.m_GameObject = this;
            m_Components[0] = t;
            m_Transform = t;
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            if (wasActive != activeInHierarchy) Engine.OnActiveChanged(this, !wasActive);
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true)) {
                foreach (Type t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 }) {
                    if (t != null && !t.IsAbstract && GetComponent(t) == null) {
                        if (typeof(Transform).IsAssignableFrom(t)) {
                            if (!t.IsInstanceOfType(m_Transform)) Engine.ChangeTransform(this, t);
                        } else AddComponent(t);
                    }
                }
            }
            if (typeof(Transform).IsAssignableFrom(componentType)) {
                if (!componentType.IsInstanceOfType(m_Transform)) Engine.ChangeTransform(this, componentType);
                // progress jumps from 0 to 1 here; Unity reports values in between as the load
                // goes on.
                return m_Transform;
            }
            var component = (Component)Activator.CreateInstance(componentType, true);
            Serialization.FillEmpty(component);
            component.m_GameObject = this;
            m_Components.Add(component);
            Engine.OnComponentAdded(component);
            return component;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type) { return m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c)); }
        public Component GetComponent(string type) { return m_Components.FirstOrDefault(c => !c.m_Destroyed && c.GetType().Name == type); }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>() { return GetComponents(typeof(T)).Cast<T>().ToArray(); }
        public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
        public Component[] GetComponents(Type type) { return m_Components.Where(c => !c.m_Destroyed && type.IsInstanceOfType(c)).ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) { return GetComponentsInChildren(type, includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

        /// <summary>Depth first, this object first; inactive objects are skipped unless asked for.</summary>
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            CollectInChildren(this, type, includeInactive, found);
            return found.ToArray();
        }

        private static void CollectInChildren(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents(type));
            foreach (Transform child in go.transform.m_Children.ToArray()) CollectInChildren(child.gameObject, type, includeInactive, found);
        }

        public T GetComponentInParent<T>(bool includeInactive = false) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
        public Component GetComponentInParent(Type type, bool includeInactive = false) { return GetComponentsInParent(type, includeInactive).FirstOrDefault(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return GetComponentsInParent(typeof(T), includeInactive).Cast<T>().ToArray(); }

        public Component[] GetComponentsInParent(Type type, bool includeInactive = false)
        {
            var found = new List<Component>();
            for (Transform t = transform; t != null; t = t.parent) {
                if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents(type));
            }
            return found.ToArray();
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray()) {
                if (c is MonoBehaviour && !c.m_Destroyed) received |= Engine.Invoke(c, methodName, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver) {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (GameObject go in transform.SelfAndDescendants().Select(t => t.gameObject).Where(g => g.activeInHierarchy)) {
                go.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
            }
        }

        /// <summary>Finds an active object by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.AllSceneObjects()) {
                if (!go.activeInHierarchy) continue;
                if (name.Contains("/") ? go.HierarchyPathEndsWith(name) : go.name == name) return go;
            }
            return null;
        }

        private bool HierarchyPathEndsWith(string path)
        {
            string relativePath = path.TrimStart('/');
            string full = string.Join("/", transform.SelfAndAncestors().Reverse().Select(t => t.name));
            return path.StartsWith("/") ? full == relativePath : full == relativePath || full.EndsWith("/" + relativePath);
        }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.AllSceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
