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
    public enum TextAlignmentOptions { TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, Midline = 4610 }
    [Flags] public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }
    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate, ScrollRect, Page, Linked }
    public partial class TMP_FontAsset : ScriptableObject { }

    public partial class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public float fontSize = 36;
        public TMP_FontAsset font;
        public FontStyles fontStyle;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        public bool enableWordWrapping = true, richText = true, enableAutoSizing;
        public TextOverflowModes overflowMode;
        public int maxVisibleCharacters = 99999;
        public float characterSpacing, lineSpacing;
        public Color faceColor { get => color; set => color = value; }
        public void SetText(string t) => text = t;
        public void SetText(string format, float arg0) => text = format.Replace("{0}", arg0.ToString());
        public void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false) { }
        public float preferredWidth => m_text.Length * fontSize * 0.5f;
        public float preferredHeight => fontSize * 1.2f * (m_text.Count(c => c == '\n') + 1);
        public Vector2 GetPreferredValues() => new Vector2(preferredWidth, preferredHeight);
    }
    public partial class TextMeshProUGUI : TMP_Text { }
    public partial class TextMeshPro : TMP_Text { }

    public partial class TMP_Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable] public class OptionData { public string text; public Sprite image; public OptionData() { } public OptionData(string text) { this.text = text; } public OptionData(string text, Sprite image) { this.text = text; this.image = image; } }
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
        public void AddOptions(List<OptionData> o) { options.AddRange(o); RefreshShownValue(); }
        public void Show() { }
        public void Hide() { }
        public virtual void OnPointerClick(PointerEventData d) { }
    }
}
