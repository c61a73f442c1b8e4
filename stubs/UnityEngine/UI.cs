// Stand-in for UnityEngine.UI (uGUI): graphics hold what the code sets and fade their alpha over frames;
// controls keep Unity's clamping and events, and take a click only where Unity would let it through.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform), typeof(CanvasRenderer))]
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        Coroutine m_Fade;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        /// <summary>Holds the alpha that CrossFadeAlpha fades (shown on top of color.a, as in Unity).</summary>
        public CanvasRenderer canvasRenderer
        {
            get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); }
        }

        /// <summary>Fades canvasRenderer's alpha to <paramref name="alpha"/> over <paramref name="duration"/>
        /// seconds of scaled (or unscaled) time; at once when the object is inactive.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            CanvasRenderer cr = canvasRenderer;
            if (m_Fade != null) StopCoroutine(m_Fade);
            m_Fade = null;
            if (cr.GetAlpha() == alpha) return;
            if (!gameObject.activeInHierarchy) cr.SetAlpha(alpha);
            else m_Fade = StartCoroutine(Fade(cr, alpha, duration, ignoreTimeScale));
        }

        static IEnumerator Fade(CanvasRenderer cr, float to, float duration, bool ignoreTimeScale)
        {
            float from = cr.GetAlpha(), elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                cr.SetAlpha(Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / duration)));
                yield return null;
            }
            cr.SetAlpha(to);
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get; set; } = 14;
    }

    public class Image : MaskableGraphic
    {
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        /// <summary>Interactable, and no enabled CanvasGroup above it (up to one that ignores its parents) forbids it.</summary>
        public virtual bool IsInteractable() { return m_Interactable && CanvasGroup.Allows(transform, g => g.interactable); }

        /// <summary>Whether a player's click gets through: interactable, and no CanvasGroup above blocks raycasts.</summary>
        internal bool Reachable() { return isActiveAndEnabled && IsInteractable() && CanvasGroup.Allows(transform, g => g.blocksRaycasts); }
    }

    public class Button : Selectable, IClickable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        bool IClickable.Click()
        {
            if (!Reachable()) return false;
            m_OnClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable, IClickable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public ToggleEvent onValueChanged = new ToggleEvent();
        [SerializeField] bool m_IsOn;

        /// <summary>Setting a different value fires onValueChanged.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                onValueChanged.Invoke(value);
            }
        }

        bool IClickable.Click()
        {
            if (!Reachable()) return false;
            isOn = !isOn;
            return true;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value); } }

        /// <summary>Clamped to minValue..maxValue; a change fires onValueChanged.</summary>
        public float value { get { return m_Value; } set { Set(value); } }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_MinValue, m_MaxValue);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class Dropdown : Selectable, IClickable
    {
        [Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { }
        }

        [SerializeField] List<OptionData> m_Options = new List<OptionData>();
        [SerializeField] int m_Value;

        public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }

        /// <summary>As in Unity: ignored while there are no options, else clamped to them.</summary>
        public int value
        {
            get { return m_Value; }
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, m_Options.Count - 1);
            }
        }

        /// <summary>A click opens the option list (nothing shows it here); taken where Unity would take it.</summary>
        bool IClickable.Click() { return Reachable(); }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }

    public class LayoutElement : MonoBehaviour
    {
        public virtual bool ignoreLayout { get; set; }
    }

    /// <summary>Layout groups place nothing here (no layout is computed); they only exist to be enabled.</summary>
    public abstract class LayoutGroup : MonoBehaviour { }
    public class VerticalLayoutGroup : LayoutGroup { }
    public class HorizontalLayoutGroup : LayoutGroup { }

    /// <summary>A graphic's outline effect (nothing is drawn).</summary>
    public class Outline : MonoBehaviour { }

    public static class LayoutRebuilder
    {
        /// <summary>No layout is computed in the stand-in, so there is nothing to rebuild.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
