// Stand-in for Unity's UI Dropdown (headless engine stand-in).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// A choice among options. Setting value clamps it to the options and is announced only when it
    /// changes; with no options it does nothing; ClearOptions resets it to 0 silently.
    /// </summary>
    public class Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [Serializable]
        public class OptionData
        {
            [SerializeField] private string m_Text;
            [SerializeField] private Sprite m_Image;
            public OptionData() { }
            public OptionData(string text) { m_Text = text; }
            public OptionData(Sprite image) { m_Image = image; }
            public OptionData(string text, Sprite image) { m_Text = text; m_Image = image; }
            public string text { get { return m_Text; } set { m_Text = value; } }
            public Sprite image { get { return m_Image; } set { m_Image = value; } }
        }

        [SerializeField] private Text m_CaptionText;
        [SerializeField] private List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] private int m_Value;
        public DropdownEvent onValueChanged = new DropdownEvent();

        public List<OptionData> options { get { return m_Options; } set { m_Options = value; RefreshShownValue(); } }
        public int value { get { return m_Value; } set { Set(value, true); } }
        public void SetValueWithoutNotify(int input) { Set(input, false); }

        private void Set(int input, bool sendCallback)
        {
            if (input == m_Value || m_Options.Count == 0) return;
            m_Value = Mathf.Clamp(input, 0, m_Options.Count - 1);
            RefreshShownValue();
            if (sendCallback) onValueChanged.Invoke(m_Value);
        }

        public void RefreshShownValue()
        {
            // Only the caption text is set here, while Unity's Dropdown also sets its caption
            // image from the chosen option.
            if (m_CaptionText != null) m_CaptionText.text = m_Options.Count > 0 ? m_Options[Mathf.Clamp(m_Value, 0, m_Options.Count - 1)].text : "";
        }

        public void AddOptions(List<OptionData> options) { m_Options.AddRange(options); RefreshShownValue(); }
        public void AddOptions(List<string> options) { AddOptions(options.Select(o => new OptionData(o)).ToList()); }
        public void AddOptions(List<Sprite> options) { AddOptions(options.Select(o => new OptionData(o)).ToList()); }

        public void ClearOptions()
        {
            m_Options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }
    }
}
