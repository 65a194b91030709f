// Stand-in for the engine's UI module (UnityEngine.UI): Dropdown. The options are a list of
// OptionData (text); value is the index of the chosen one. Setting value clamps it to the
// options (and is ignored while there are none) and fires onValueChanged(value) when it changes.
// ClearOptions sets value back to 0 without firing.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [SerializeField] string m_Text;

            public OptionData() { }
            public OptionData(string text) { m_Text = text; }

            public string text { get { return m_Text; } set { m_Text = value; } }
        }

        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

        public List<OptionData> options { get { return m_Options; } set { m_Options = value ?? new List<OptionData>(); } }
        public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public int value { get { return m_Value; } set { Set(value, true); } }

        void Set(int input, bool sendCallback)
        {
            if (m_Options.Count == 0) return;
            int v = Mathf.Clamp(input, 0, m_Options.Count - 1);
            if (v == m_Value) return;
            m_Value = v;
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }

        public void AddOptions(List<string> options) { foreach (string s in options) m_Options.Add(new OptionData(s)); }
        public void ClearOptions() { m_Options.Clear(); m_Value = 0; }
    }
}
