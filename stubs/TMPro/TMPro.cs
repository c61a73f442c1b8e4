// Stand-in for TextMesh Pro: the text components (UI and world), their overflow mode and spacing, and the input
// field whose end-of-edit event a scene wires (TMPro.Examples is declared in stubs/TMProExamples).
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextOverflowModes { Overflow = 0, Ellipsis = 1, Masking = 2, Truncate = 3, ScrollRect = 4, Page = 5, Linked = 6 }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text { get { return m_text; } set { m_text = value; } }
        public float characterSpacing { get; set; }
        public TextOverflowModes overflowMode { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";

        /// <summary>Called with the text when the player finishes editing (the scene wires it).</summary>
        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
