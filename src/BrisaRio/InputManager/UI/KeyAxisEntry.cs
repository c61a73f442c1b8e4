/*
 * Settings row that shows one KeyAxisAction and edits it. The key buttons start a rebind through
 * ControlsSettings, the sliders write dead zone and sensivity back through the action's setters,
 * and the toggle sets inversion. SetupByAxisAction must run first, because every handler uses the
 * action it stores.
 */
using UnityEngine;
using UnityEngine.UI;


namespace BrisaRio.InputManager.UI
{
    public class KeyAxisEntry : SettingsEntry
    {
        private KeyAxisAction keyAxisAction;

        [SerializeField]
        private KeyButton positiveKeyButton;
        [SerializeField]
        private KeyButton negativeKeyButton;
        [SerializeField]
        private AxisSlider sensivitySlider;
        [SerializeField]
        private AxisSlider deadZoneSlider;
        [SerializeField]
        private Toggle invertToggle;


        public void SetupByAxisAction(KeyAxisAction keyAxisAction)
        {
            this.keyAxisAction = keyAxisAction;
            SetName(keyAxisAction.Name);

            positiveKeyButton.SetActualKeyText(keyAxisAction.PositiveKey);
            positiveKeyButton.SetKeyPressAction(StartSetupPositiveKey);

            negativeKeyButton.SetActualKeyText(keyAxisAction.NegativeKey);
            negativeKeyButton.SetKeyPressAction(StartSetupNegativeKey);

            deadZoneSlider.Value = keyAxisAction.DeadZone;
            deadZoneSlider.SetEditableAxisAction(keyAxisAction);
            deadZoneSlider.SetupActionOnChange(keyAxisAction.SetDeadZone);

            sensivitySlider.Value = keyAxisAction.Sensivity;
            sensivitySlider.SetEditableAxisAction(keyAxisAction);
            sensivitySlider.SetupActionOnChange(keyAxisAction.SetSensivity);

            invertToggle.isOn = keyAxisAction.IsInverted;
            // The listener ignores the event's bool and reads the toggle's isOn, which already
            // holds the new value when listeners run.
            invertToggle.onValueChanged.AddListener((bool a) => OnInvertToggleClick(invertToggle));
        }


        /// <summary>
        /// The button's bool argument is not used; these wrappers only fix which key of the pair is
        /// rebound.
        /// </summary>
        private void StartSetupPositiveKey(bool a) {
            StartSetupKey(true);
        }

        private void StartSetupNegativeKey(bool a) {
            StartSetupKey(false);
        }


        private void StartSetupKey(bool isPositive) {
            ControlsSettings.singleton.StartSetupKeyAxisKey(keyAxisAction, isPositive, OnEndKeySetup);
        }

        /// <summary>
        /// Refreshes only the label of the button for the side named by isPositive; the action
        /// itself is not changed here.
        /// </summary>
        private void OnEndKeySetup(KeyCode key, bool isPositive) {
            if (isPositive) {
                positiveKeyButton.SetActualKeyText(key);
            }
            else {
                negativeKeyButton.SetActualKeyText(key);
            }
        }


        public void OnInvertToggleClick(Toggle toggle) {
            keyAxisAction.SetIsInverted(toggle.isOn);
        }
    }
}
