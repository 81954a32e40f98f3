// Stand-in for Unity's UI Slider (headless engine stand-in).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A value kept between minValue and maxValue; a change is announced.</summary>
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] private float m_Value;
        public SliderEvent onValueChanged = new SliderEvent();

        /// <summary>
        /// A bound that clamps the value changes it silently here, whereas Unity's Slider announces
        /// that change through onValueChanged.
        /// </summary>
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, false); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, false); } }
        public virtual float value { get { return m_Value; } set { Set(value, true); } }
        public void SetValueWithoutNotify(float input) { Set(input, false); }

        private void Set(float input, bool sendCallback)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            if (sendCallback) onValueChanged.Invoke(v);
        }
    }
}
