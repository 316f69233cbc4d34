// Stand-in for TextMeshPro (TMPro): text and dropdown widgets that hold their state.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public partial class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
    }
    public partial class TextMeshProUGUI : TMP_Text { }

    public partial class TMP_Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable] public class OptionData { public string text; public OptionData() { } public OptionData(string text) { this.text = text; } }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public TMP_Text captionText, itemText;
        public List<OptionData> options = new List<OptionData>();
        [SerializeField] int m_Value;
        public int value { get => m_Value; set => Set(value, true); }
        public void SetValueWithoutNotify(int v) => Set(v, false);
        void Set(int v, bool notify)
        {
            v = options.Count == 0 ? 0 : Mathf.Clamp(v, 0, options.Count - 1);
            if (m_Value == v) { RefreshShownValue(); return; }
            m_Value = v;
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(v);
        }
        public void RefreshShownValue() { if (captionText != null) captionText.text = options.Count > m_Value ? options[m_Value].text : ""; }
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }
        public void AddOptions(List<string> o) { options.AddRange(o.Select(s => new OptionData(s))); RefreshShownValue(); }
        /// <summary>
        /// This is empty here, so a click never opens the option list as TMP_Dropdown does. The
        /// value changes only through value or SetValueWithoutNotify.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData d) { }
    }
}
