// Stand-in for Unity's UI InputField (headless engine stand-in).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>Text typed in; the host's typing sets the text, then ends the edit.</summary>
    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] private string m_Text = "";
        [SerializeField] private int m_CharacterLimit;
        [SerializeField] private Text m_TextComponent;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();

        public int characterLimit { get { return m_CharacterLimit; } set { m_CharacterLimit = value; } }

        public string text
        {
            get { return m_Text; }
            set {
                string v = value ?? "";
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
                if (m_Text == v) return;
                m_Text = v;
                if (m_TextComponent != null) m_TextComponent.text = v;
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>Host side: types the text and ends the edit, as a player would.</summary>
        public void Type(string value)
        {
            if (!IsActive() || !IsInteractable()) return;
            text = value;
            onEndEdit.Invoke(m_Text);
        }
    }
}
