// Stand-in for the BrisaRio input manager's InputController: looks the game's named key and axis actions up and
// answers from them. The scene's actions join the lists; "Interact" (E) and the demo's axes are defined by default.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace BrisaRio.InputManager
{
    public static class InputController
    {
        /// <summary>The actions the scene defines (the asset's lists); a name defined here hides the default of that name.</summary>
        public static readonly List<KeyAction> keyActions = new List<KeyAction>();
        public static readonly List<KeyAxisAction> axisActions = new List<KeyAxisAction>();

        static readonly List<KeyAction> s_DefaultKeys = new List<KeyAction>();
        static readonly List<KeyAxisAction> s_DefaultAxes = new List<KeyAxisAction>();

        static InputController()
        {
            var interact = Named(new KeyAction(), "Interact");
            interact.UpdateKey(KeyCode.E, false);
            s_DefaultKeys.Add(interact);
            s_DefaultAxes.Add(Axis("Move Side", KeyCode.D, KeyCode.A));
            s_DefaultAxes.Add(Axis("Move Along", KeyCode.W, KeyCode.S));
        }

        static KeyAxisAction Axis(string name, KeyCode positive, KeyCode negative)
        {
            var a = Named(new KeyAxisAction(), name);
            a.SetPositiveKey(positive);
            a.SetNegativeKey(negative);
            return a;
        }

        /// <summary>Sets the action's serialized name, as the asset's inspector does.</summary>
        static T Named<T>(T action, string name) where T : InputAction
        {
            typeof(InputAction).GetField("name", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(action, name);
            return action;
        }

        static List<T> Find<T>(List<T> defined, List<T> defaults, string name) where T : InputAction
        {
            List<T> found = defined.FindAll(a => a.Name == name);
            return found.Count > 0 ? found : defaults.FindAll(a => a.Name == name);
        }

        public static bool GetKeyActionIsDown(string name) { return Find(keyActions, s_DefaultKeys, name).Exists(a => a.IsDown()); }

        public static bool GetKeyActionIsUp(string name) { return Find(keyActions, s_DefaultKeys, name).Exists(a => a.IsUp()); }

        /// <summary>The value of the first axis action of that name that is off its rest; 0 when none is.</summary>
        public static float GetAnyAxisActionValue(string name)
        {
            float value = 0f;
            foreach (KeyAxisAction a in Find(axisActions, s_DefaultAxes, name))
            {
                float v = a.GetValue();
                if (value == 0f) value = v;
            }
            return value;
        }

        internal static void ResetStatics()
        {
            keyActions.Clear();
            axisActions.Clear();
        }
    }
}
