// Stand-in for the engine's UI module (UnityEngine.UI): InputField. Setting text fires
// onValueChanged(text) when the text changes (null is kept as ""); the placeholder graphic is enabled
// only while the text is empty. onEndEdit(text) is what the engine fires when the user leaves the
// field: a host that types into a field sets text, then calls onEndEdit.Invoke(text).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = "";
        [SerializeField] protected Graphic m_Placeholder;
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();

        public string text { get { return m_Text; } set { SetText(value, true); } }
        public Graphic placeholder { get { return m_Placeholder; } set { m_Placeholder = value; UpdateLabel(); } }
        public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
        public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        void SetText(string value, bool sendCallback)
        {
            value = value ?? "";
            if (m_Text == value) return;
            m_Text = value;
            UpdateLabel();
            if (sendCallback) m_OnValueChanged.Invoke(m_Text);
        }

        protected override void OnEnable() { base.OnEnable(); UpdateLabel(); }

        void UpdateLabel() { if (m_Placeholder != null) m_Placeholder.enabled = m_Text.Length == 0; }
    }
}
