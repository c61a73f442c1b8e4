// Stand-in for Unity's core statics: simulated Time, Input answered from a state the host or a test sets,
// Debug printing to the console, Application, Cursor and PlayerPrefs kept in a file under
// Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameStep = 1f / 60f;
        static float s_TimeScale = 1f;

        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set
            {
                if (value < 0f || value > 100f) throw new ArgumentException("Time.timeScale is out of range. Needs to be between 0 and 100.");
                s_TimeScale = value;
            }
        }

        internal static void ResetStatics()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = fixedTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            fixedDeltaTime = 0.02f;
            s_TimeScale = 1f;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39,
        LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
        LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261, Keypad6 = 262, Keypad7 = 263,
        Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268, KeypadMinus = 269,
        KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
        RightAlt = 307, LeftAlt = 308, RightCommand = 309, LeftCommand = 310,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327, Mouse5 = 328, Mouse6 = 329,
        JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333
    }

    /// <summary>Input answered from the state that the host or a test sets (UnityStandIn.Engine); a key's Down and Up
    /// hold for the one frame after the change, as in Unity.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Next = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown { get { return s_Down.Count > 0; } }

        internal static void SetKey(KeyCode key, bool held)
        {
            if (held) s_Next.Add(key); else s_Next.Remove(key);
        }

        internal static void SetAxis(string axis, float value) { s_Axes[axis] = value; }

        /// <summary>At the start of each frame the state set since the last frame becomes current.</summary>
        internal static void NextFrame()
        {
            s_Down.Clear();
            s_Up.Clear();
            foreach (KeyCode k in s_Next) if (!s_Held.Contains(k)) s_Down.Add(k);
            foreach (KeyCode k in s_Held) if (!s_Next.Contains(k)) s_Up.Add(k);
            s_Held.Clear();
            s_Held.UnionWith(s_Next);
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        /// <summary>The axes of Unity's default input settings: keys for Horizontal/Vertical, set values for the mouse.</summary>
        public static float GetAxis(string axisName)
        {
            if (s_Axes.TryGetValue(axisName, out float v)) return v;
            switch (axisName)
            {
                // Unity's GetAxis eases these values toward their target with the axis's
                // sensitivity and gravity. In this stub they jump straight to -1, 0 or 1 on the
                // frame a key is held, like GetAxisRaw, and opposite keys held together give 0.
                case "Horizontal": return Keys(KeyCode.D, KeyCode.RightArrow) - Keys(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Keys(KeyCode.W, KeyCode.UpArrow) - Keys(KeyCode.S, KeyCode.DownArrow);
                // Unity reports real mouse motion and wheel movement for these axes; in this stub
                // they stay at 0 unless a value was set through SetAxis.
                case "Mouse X": case "Mouse Y": case "Mouse ScrollWheel": return 0f;
            }
            throw new ArgumentException("Input Axis " + axisName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
        }



        static float Keys(KeyCode a, KeyCode b) { return GetKey(a) || GetKey(b) ? 1f : 0f; }

        internal static void ResetStatics()
        {
            s_Next.Clear(); s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_Axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Debug
    {
        /// <summary>Every line logged, for the host and the tests to read back.</summary>
        internal static readonly List<string> Lines = new List<string>();
        internal static bool Quiet;

        public static bool isDebugBuild { get { return true; } }

        static void Write(string prefix, object message)
        {
            string line = prefix + (message == null ? "Null" : message.ToString());
            Lines.Add(line);
            if (!Quiet) Console.WriteLine(line);
        }

        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context object is ignored in this stub; Unity uses it to highlight that object in
        /// the Editor when the message is selected.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogError(object message, Object context) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
        public static void LogException(Exception exception, Object context) { Write("Exception: ", exception); }
        /// <summary>
        /// Unity draws these lines in the Scene view; in this stub all three overloads do nothing.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        internal static void ResetStatics() { Lines.Clear(); }
    }


    public static class Application
    {
        /// <summary>Set by Quit: the host ends its run when it sees it.</summary>
        internal static bool QuitRequested;
        internal static readonly List<string> OpenedUrls = new List<string>();

        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// These are fixed values in this stub. Unity reports whether the player window really has
        /// focus, and takes the product and company names from the player settings.
        /// </summary>
        public static bool isFocused { get { return true; } }
        public static string productName { get { return "Game"; } }
        public static string companyName { get { return "DefaultCompany"; } }

        /// <summary>The folder of the saved data; the variable UNITY_STANDIN_DATA points it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA");
                string path = !string.IsNullOrEmpty(env) ? env
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", companyName, productName);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            // Unity shuts the player down, though the Editor ignores the call; this stub only
            // raises the flag and logs, and the program keeps running until the host acts on the
            // flag.
            QuitRequested = true;
            Debug.Log("Application.Quit");
        }


        public static void OpenURL(string url)
        {
            // Unity opens the address in the system's browser; this stub only records it in
            // OpenedUrls and logs it.
            OpenedUrls.Add(url);
            Debug.Log("Open URL: " + url);
        }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }

        [Obsolete("Use SceneManager.LoadScene")]
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }

        [Obsolete("Use SceneManager.GetActiveScene")]
        public static int loadedLevel { get { return SceneManagement.SceneManager.GetActiveScene().buildIndex; } }


        internal static void ResetStatics()
        {
            QuitRequested = false;
            OpenedUrls.Clear();
        }
    }

    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;

        internal static void ResetStatics() { lockState = CursorLockMode.None; visible = true; }
    }

    /// <summary>PlayerPrefs kept in a file (PlayerPrefs.txt) under Application.persistentDataPath: read at first use,
    /// written by Save and at the end of any frame that changed it.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        internal static bool Dirty;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) s_Values = Read();
                return s_Values;
            }
        }

        static Dictionary<string, object> Read()
        {
            var values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return values;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]);
                switch (parts[0])
                {
                    case "i": values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture); break;
                    case "f": values[key] = float.Parse(parts[2], CultureInfo.InvariantCulture); break;
                    case "s": values[key] = Unescape(parts[2]); break;
                }
            }
            return values;
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static void Save()
        {
            if (s_Values == null) return;
            var lines = s_Values.Select(p =>
                p.Value is int i ? "i\t" + Escape(p.Key) + "\t" + i.ToString(CultureInfo.InvariantCulture)
                : p.Value is float f ? "f\t" + Escape(p.Key) + "\t" + f.ToString("R", CultureInfo.InvariantCulture)
                : "s\t" + Escape(p.Key) + "\t" + Escape((string)p.Value));
            File.WriteAllLines(FilePath, lines);
            Dirty = false;
        }

        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            Values[key] = value;
            Dirty = true;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return key != null && Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            if (key == null || !Values.TryGetValue(key, out object v)) return defaultValue;
            return v is float f ? f : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return key != null && Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key) { return key != null && Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (key != null && Values.Remove(key)) Dirty = true;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Dirty = true;
        }

        /// <summary>Forgets what is in memory, so the next read comes from the file.</summary>
        internal static void ResetStatics() { s_Values = null; Dirty = false; }
    }
}
