/*
 * A named action bound to a primary key and an alternative key; each query is true when either key
 * meets it, and rebinding replaces one of the two bindings.
 */
using UnityEngine;
using System;


namespace BrisaRio.InputManager
{
    [Serializable]
    public sealed class KeyAction : InputAction
    {
        [SerializeField]
        private KeyCode key;
        [SerializeField]
        private KeyCode alternativeKey;


        public KeyCode Key
        {
            get { return key; }
        }

        public KeyCode AlternativeKey
        {
            get { return alternativeKey; }
        }

        public string KeyName
        {
            get { return key.ToString(); }
        }

        public string AltKeyName
        {
            get { return alternativeKey.ToString(); }
        }



        public override bool IsActive()
        {
            // Holding either key keeps the action active for that frame.
            return Input.GetKey(key) || Input.GetKey(alternativeKey);
        }

        public bool IsDown()
        {
            return Input.GetKeyDown(key) || Input.GetKeyDown(alternativeKey);
        }

        public bool IsUp()
        {
            return Input.GetKeyUp(key) || Input.GetKeyUp(alternativeKey);
        }

        /// <summary>
        /// The flag chooses which binding is replaced and the other keeps its value, so passing
        /// true changes only the alternative key.
        /// </summary>
        public void UpdateKey(KeyCode newKey, bool updateAlternative) {
            if (updateAlternative)
            {
                alternativeKey = newKey;
                return;
            }

            key = newKey;
        }
    }
}
