// Stand-in for the Rewired input asset's runtime (ReInput, Player, ActionElementMap, controller events, template
// interfaces): one keyboard-and-mouse map binding every action the game names to UnityEngine.Input.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType { Keyboard = 0, Mouse = 1, Joystick = 2 }

    public interface IControllerTemplate { }

    public interface IControllerTemplateAxis { }

    public class ControllerStatusChangedEventArgs : EventArgs
    {
        public string name { get; }
        public int controllerId { get; }
        public ControllerType controllerType { get; }
    }

    public static class ReInput
    {
        /// <summary>Raised when a joystick comes or goes; the stand-in has the keyboard and mouse only, which never do.</summary>
        public static event Action<ControllerStatusChangedEventArgs> ControllerConnectedEvent;
        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public static PlayerHelper players { get; } = new PlayerHelper();

        public sealed class PlayerHelper
        {
            internal readonly Dictionary<int, Player> All = new Dictionary<int, Player>();

            public Player GetPlayer(int playerId)
            {
                if (!All.TryGetValue(playerId, out Player p)) All[playerId] = p = new Player();
                return p;
            }
        }

        internal static void ResetStatics()
        {
            ControllerConnectedEvent = null;
            ControllerDisconnectedEvent = null;
            players.All.Clear();
        }
    }

    public class ActionElementMap
    {
        internal ActionElementMap(string elementIdentifierName) { this.elementIdentifierName = elementIdentifierName; }

        /// <summary>The bound key's name as Rewired shows it ("E", "Left Alt", "Left Mouse Button", "Mouse Horizontal").</summary>
        public string elementIdentifierName { get; }
    }

    public class Player
    {
        /// <summary>One action's binding: a positive (and negative) key, or one of Input's axes.</summary>
        sealed class Binding
        {
            public KeyCode Positive, Negative;
            public string Axis;
        }

        static Binding Key(KeyCode positive, KeyCode negative = KeyCode.None) { return new Binding { Positive = positive, Negative = negative }; }

        /// <summary>The default map. Raw keys the game also reads itself (E, Tab, A/D in minigames, Mouse2 on cameras) are
        /// used only where the game means the same press.</summary>
        static readonly Dictionary<string, Binding> s_Map = new Dictionary<string, Binding>
        {
            { "interact", Key(KeyCode.E) },
            { "use_item", Key(KeyCode.Mouse0) },
            { "open_inv", Key(KeyCode.Tab) },
            { "quick_select", Key(KeyCode.Q) },
            { "activate_peak", Key(KeyCode.LeftAlt) },
            { "mark_npc", Key(KeyCode.Mouse2) },
            { "hide_UI", Key(KeyCode.F1) },
            { "flashlight", Key(KeyCode.F) },
            { "flashlight_mode", Key(KeyCode.V) },
            { "rotate_lock", Key(KeyCode.Mouse1) },
            { "lock_pin", Key(KeyCode.Space) },
            { "rotate_left", Key(KeyCode.A) },
            { "rotate_right", Key(KeyCode.D) },
            { "change_view", Key(KeyCode.C) },
            { "change_song", Key(KeyCode.N) },
            { "activate_drone", Key(KeyCode.B) },
            { "cancel_phone", Key(KeyCode.R) },
            { "open_tutorial", Key(KeyCode.T) },
            { "peaking", Key(KeyCode.Z, KeyCode.X) },
            { "left_right", Key(KeyCode.D, KeyCode.A) },
            { "look_left_right", new Binding { Axis = "Mouse X" } },
            { "look_up_down", new Binding { Axis = "Mouse Y" } },
        };

        public readonly ControllerHelper controllers = new ControllerHelper();

        internal Player() { }

        static Binding Find(string actionName)
        {
            s_Map.TryGetValue(actionName, out Binding b);
            return b;
        }

        public float GetAxis(string actionName)
        {
            Binding b = Find(actionName);
            if (b == null) return 0f;
            if (b.Axis != null) return Input.GetAxis(b.Axis);
            return (Input.GetKey(b.Positive) ? 1f : 0f) - (Input.GetKey(b.Negative) ? 1f : 0f);
        }

        public bool GetButton(string actionName) { return GetAxis(actionName) != 0f; }

        public bool GetButtonDown(string actionName)
        {
            Binding b = Find(actionName);
            return b != null && b.Axis == null && (Input.GetKeyDown(b.Positive) || Input.GetKeyDown(b.Negative));
        }

        public bool GetButtonUp(string actionName)
        {
            Binding b = Find(actionName);
            return b != null && b.Axis == null && (Input.GetKeyUp(b.Positive) || Input.GetKeyUp(b.Negative));
        }

        static string ElementName(Binding b)
        {
            if (b.Axis != null) return b.Axis == "Mouse X" ? "Mouse Horizontal" : b.Axis == "Mouse Y" ? "Mouse Vertical" : b.Axis;
            switch (b.Positive)
            {
                case KeyCode.Mouse0: return "Left Mouse Button";
                case KeyCode.Mouse1: return "Right Mouse Button";
                case KeyCode.Mouse2: return "Mouse Button 3";
            }
            return Regex.Replace(b.Positive.ToString(), "(?<=[a-z])(?=[A-Z0-9])", " ");
        }

        public sealed class ControllerHelper
        {
            public readonly MapHelper maps = new MapHelper();

            public sealed class MapHelper
            {
                /// <summary>The map element bound to the action, or null for an action the map does not hold.</summary>
                public ActionElementMap GetFirstElementMapWithAction(string actionName, bool skipDisabledMaps)
                {
                    Binding b = Find(actionName);
                    return b == null ? null : new ActionElementMap(ElementName(b));
                }
            }
        }
    }
}
