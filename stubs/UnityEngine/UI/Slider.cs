// Stand-in for the Unity engine's UI Slider: a value kept within minValue..maxValue (whole numbers when asked),
// onValueChanged fired when it changes, and the handle moved along its slide area to match.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        float m_MinValue = 0f;
        float m_MaxValue = 1f;
        bool m_WholeNumbers;
        float m_Value;
        RectTransform m_HandleRect;
        SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public float minValue
        {
            get { return m_MinValue; }
            set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value); UpdateVisuals(); }
        }
        public float maxValue
        {
            get { return m_MaxValue; }
            set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value); UpdateVisuals(); }
        }
        public bool wholeNumbers
        {
            get { return m_WholeNumbers; }
            set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value); UpdateVisuals(); }
        }

        public float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        public RectTransform handleRect { get { return m_HandleRect; } set { m_HandleRect = value; UpdateVisuals(); } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            UpdateVisuals();
            m_OnValueChanged.Invoke(v);
        }

        float Normalized()
        {
            if (m_MaxValue == m_MinValue) return 0f;
            return Mathf.Clamp((value - m_MinValue) / (m_MaxValue - m_MinValue), 0f, 1f);
        }

        // The handle sits across its parent (the slide area) from left to right as the value goes from min to max.
        void UpdateVisuals()
        {
            if (m_HandleRect == null) return;
            RectTransform area = m_HandleRect.parent as RectTransform;
            if (area == null) return;
            Rect r = area.rect;
            Vector3 p = m_HandleRect.localPosition;
            p.x = r.xMin + Normalized() * r.width;
            m_HandleRect.localPosition = p;
        }
    }
}
