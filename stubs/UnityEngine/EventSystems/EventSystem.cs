// Stand-in for Unity's UnityEngine.EventSystems (headless engine stand-in).
using System.Linq;

namespace UnityEngine.EventSystems
{
    /// <summary>Base of the UI components: the messages are virtual, as in Unity.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public Vector2 position { get; set; }
        public Vector2 pressPosition { get; set; }
        public int pointerId { get; set; }
        public InputButton button { get; set; }
        public GameObject pointerPress { get; set; }
    }

    /// <summary>
    /// The scene's event system. The host's pointer reaches UI objects through Press and Release;
    /// IsPointerOverGameObject tells whether the pointer is on one.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;
        private GameObject m_Selected;
        internal bool m_PointerOverUI;

        public static EventSystem current { get { return s_Current; } set { s_Current = value; } }
        public GameObject currentSelectedGameObject { get { return m_Selected; } }

        protected override void OnEnable() { if (s_Current == null) s_Current = this; }
        protected override void OnDisable() { if (s_Current == this) s_Current = FindObjectsOfType<EventSystem>().FirstOrDefault(e => e != this); }

        public bool IsPointerOverGameObject() { return m_PointerOverUI; }
        public bool IsPointerOverGameObject(int pointerId) { return m_PointerOverUI; }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (m_Selected == selected) return;
            m_Selected = selected;
            if (selected != null) ExecuteEvents.Execute<ISelectHandler>(selected, new BaseEventData(this), (h, d) => h.OnSelect(d));
        }

        /// <summary>Host side: the pointer goes down on a UI object, which gets OnPointerDown and becomes the selection.</summary>
        public void Press(GameObject target)
        {
            ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(target, Data(), (h, d) => h.OnPointerDown((PointerEventData)d));
            GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            SetSelectedGameObject(click != null && click.GetComponent<UI.Selectable>() != null ? click : null);
        }

        /// <summary>Host side: the pointer goes up on the UI object it went down on, which is clicked.</summary>
        public void Release(GameObject target)
        {
            GameObject click = ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            PointerEventData data = Data();
            data.pointerPress = click;
            if (click != null) ExecuteEvents.Execute<IPointerClickHandler>(click, data, (h, d) => h.OnPointerClick((PointerEventData)d));
        }

        private PointerEventData Data() { return new PointerEventData(this) { position = Input.mousePosition, pressPosition = Input.mousePosition }; }
    }

    public static class ExecuteEvents
    {
        public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

        /// <summary>Runs the function on every active component of the object that handles T.</summary>
        public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
        {
            bool handled = false;
            foreach (Component c in target.GetComponents<Component>().Where(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))) {
                try { functor((T)(object)c, eventData); } catch (System.Exception e) { Debug.LogException(e); }
                handled = true;
            }
            return handled;
        }

        /// <summary>The nearest object, from target up its parents, that handles T.</summary>
        public static GameObject GetEventHandler<T>(GameObject target) where T : IEventSystemHandler
        {
            for (Transform t = target.transform; t != null; t = t.parent) {
                if (t.GetComponents<Component>().Any(c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled))) return t.gameObject;
            }
            return null;
        }

        public static GameObject ExecuteHierarchy<T>(GameObject root, BaseEventData eventData, EventFunction<T> callbackFunction) where T : IEventSystemHandler
        {
            GameObject handler = GetEventHandler<T>(root);
            if (handler != null) Execute(handler, eventData, callbackFunction);
            return handler;
        }
    }
}
