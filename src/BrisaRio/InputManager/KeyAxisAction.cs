/*
 * Turns two keys into a smoothed axis value in -1..1. Each key drives its own ramp that rises
 * while the key is held and falls after release, and the difference of the two ramps then passes
 * through the inherited dead zone and inversion.
 */
using UnityEngine;
using System;


namespace BrisaRio.InputManager
{
    [Serializable]
    public class KeyAxisAction : BaseAxisAction
    {

        private const float maxRealSensivity = 50.0f;
        private const float maxInputSensivity = 2.0f;


        [SerializeField]
        private KeyCode positiveKey;
        [SerializeField]
        private KeyCode negativeKey;

        /// <summary>
        /// Ramp state carried from one call of GetValue to the next, each kept in 0..1.
        /// </summary>
        private float positiveValue;
        private float negativeValue;


        public KeyCode PositiveKey
        {
            get { return positiveKey; }
        }

        public KeyCode NegativeKey
        {
            get { return negativeKey; }
        }



        public override bool IsActive()
        {
            return Input.GetKey(positiveKey) || Input.GetKey(negativeKey);
        }

        public float GetValue()
        {
            // Lerp clamps its fraction, so sensivity 1 gives a ramp rate of 25 per second (full
            // value after 0.04 s), and sensivity 2 or more gives 50.
            float currentMaxSens = Mathf.Lerp(0.0f, maxRealSensivity, sensivity / 2.0f);
            positiveValue = Mathf.Clamp(positiveValue + ((Input.GetKey(positiveKey) ? 1.0f : -1.0f) * Time.deltaTime * currentMaxSens), 0.0f, 1.0f);
            negativeValue = Mathf.Clamp(negativeValue + ((Input.GetKey(negativeKey) ? 1.0f : -1.0f) * Time.deltaTime * currentMaxSens), 0.0f, 1.0f);

            // Holding both keys makes the two ramps cancel to 0.
            float value = positiveValue - negativeValue;
            if (Mathf.Abs(value) < deadZone)
            {
                return 0.0f;
            }

            value *= (isInverted ? -1 : 1);

            return value;
        }

        public void SetPositiveKey(KeyCode newKey) {
            positiveKey = newKey;
        }

        public void SetNegativeKey(KeyCode newKey) {
            negativeKey = newKey;
        }
    }
}
