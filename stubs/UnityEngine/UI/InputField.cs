// Stand-in for the Unity engine's UI InputField: the text typed, its character limit, and the edit events
// (onValueChanged on each change, onEndEdit when editing ends).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        string m_Text = "";
        int m_CharacterLimit;
        SubmitEvent m_OnEndEdit = new SubmitEvent();
        OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        // A single-line field: line breaks and tabs are dropped, and the text is cut at the character limit.
        public string text
        {
            get { return m_Text; }
            set
            {
                string v = (value ?? "").Replace("\0", "").Replace("\n", "").Replace("\r", "").Replace("\t", "");
                if (m_CharacterLimit > 0 && v.Length > m_CharacterLimit) v = v.Substring(0, m_CharacterLimit);
                if (m_Text == v) return;
                m_Text = v;
                m_OnValueChanged.Invoke(m_Text);
            }
        }

        // 0 means no limit.
        public int characterLimit
        {
            get { return m_CharacterLimit; }
            set
            {
                m_CharacterLimit = Math.Max(0, value);
                if (m_CharacterLimit > 0 && m_Text.Length > m_CharacterLimit) text = m_Text;
            }
        }

        /// <summary>For the host: a user types value into the field and ends the edit. Returns false when the
        /// field can't be edited (inactive or not interactable).</summary>
        public bool SubmitText(string value)
        {
            if (!isActiveAndEnabled || !IsInteractable()) return false;
            string before = m_Text;
            text = value;
            if (m_Text == before) m_OnValueChanged.Invoke(m_Text);
            m_OnEndEdit.Invoke(m_Text);
            return true;
        }
    }
}
