// Stand-in for the BrisaRio input manager's settings UI that src's KeyAxisEntry drives: an entry's name label, the
// key button, the axis slider and ControlsSettings, which waits for the next key pressed to rebind an axis key.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace BrisaRio.InputManager.UI
{
    public class SettingsEntry : MonoBehaviour
    {
        public Text nameText;

        public void SetName(string name) { nameText.text = name; }
    }

    public class KeyButton : Button
    {
        public Text keyText;

        public void SetActualKeyText(KeyCode key) { keyText.text = key.ToString(); }

        /// <summary>The button's click calls it (with true) from now on, in place of the earlier one.</summary>
        public void SetKeyPressAction(Action<bool> action)
        {
            onClick.RemoveAllListeners();
            onClick.AddListener(() => action(true));
        }
    }

    public class AxisSlider : Slider
    {
        public float Value { get { return value; } set { this.value = value; } }

        /// <summary>The axis action whose setting this slider edits: nothing here reads it back, so it is not kept.</summary>
        public void SetEditableAxisAction(KeyAxisAction axisAction) { }

        public void SetupActionOnChange(Action<float> action) { onValueChanged.AddListener(v => action(v)); }
    }

    public class ControlsSettings : MonoBehaviour
    {
        public static ControlsSettings singleton;

        KeyAxisAction m_Action;
        bool m_IsPositive;
        Action<KeyCode, bool> m_OnEnd;
        int m_StartFrame;

        void Awake() { singleton = this; }

        /// <summary>The next key pressed after this frame (the click that asked is not taken) becomes the action's
        /// positive or negative key, then goes to onEnd.</summary>
        public void StartSetupKeyAxisKey(KeyAxisAction action, bool isPositive, Action<KeyCode, bool> onEnd)
        {
            m_Action = action;
            m_IsPositive = isPositive;
            m_OnEnd = onEnd;
            m_StartFrame = Time.frameCount;
        }

        void Update()
        {
            if (m_Action == null || Time.frameCount == m_StartFrame || !Input.anyKeyDown) return;
            foreach (KeyCode key in Enum.GetValues(typeof(KeyCode)))
            {
                if (key == KeyCode.None || !Input.GetKeyDown(key)) continue;
                if (m_IsPositive) m_Action.SetPositiveKey(key);
                else m_Action.SetNegativeKey(key);
                m_Action = null;
                m_OnEnd(key, m_IsPositive);
                return;
            }
        }
    }
}
