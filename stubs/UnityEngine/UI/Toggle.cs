// Stand-ins for Unity's UI Toggle and ToggleGroup (headless engine stand-in).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>An on/off switch; in a group, turning one on turns the others off.</summary>
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn { get { return m_IsOn; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        public ToggleGroup group
        {
            get { return m_Group; }
            set { SetGroup(value); if (m_IsOn && IsActive() && m_Group != null) m_Group.NotifyToggleOn(this); }
        }

        private void SetGroup(ToggleGroup value)
        {
            m_Group?.UnregisterToggle(this);
            m_Group = value;
            if (m_Group != null && IsActive()) m_Group.RegisterToggle(this);
        }

        protected override void OnEnable() { SetGroup(m_Group); }
        protected override void OnDisable() { m_Group?.UnregisterToggle(this); }

        private void Set(bool value, bool sendCallback)
        {
            if (m_IsOn == value) return;
            bool before = m_IsOn;
            m_IsOn = value;
            if (m_Group != null && IsActive() && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))) {
                m_IsOn = true;
                m_Group.NotifyToggleOn(this, sendCallback);
            }
            // Unity invokes onValueChanged whenever sendCallback is set, even when the group keeps
            // this toggle on; this stub announces only a real change.
            if (before != m_IsOn && sendCallback) onValueChanged.Invoke(m_IsOn);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button toggles here, whereas Unity's Toggle answers only the left
            // button.
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        private readonly List<Toggle> m_Toggles = new List<Toggle>();
        [SerializeField] private bool m_AllowSwitchOff;
        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        internal void RegisterToggle(Toggle toggle) { if (!m_Toggles.Contains(toggle)) m_Toggles.Add(toggle); }
        internal void UnregisterToggle(Toggle toggle) { m_Toggles.Remove(toggle); }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (Toggle t in m_Toggles.ToArray()) {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() { return m_Toggles.Any(t => t.isOn); }
    }
}
