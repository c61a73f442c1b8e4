// What only the host (the start) and the tests call: step frames, set input, click a control, register
// and load scenes, and reset the engine between tests. The game never imports this namespace.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A control that a click from the host or a test reaches (Button, Toggle, ...).</summary>
    /// <summary>An engine component that advances each frame after Update (animations, agents, sounds, fades).</summary>
    internal interface IEngineTick
    {
        void EngineTick();
    }

    /// <summary>An engine component told when it becomes active and enabled, and when it stops being so
    /// (Unity's OnEnable/OnDisable of its own components: an Animation's automatic play, an AudioSource's
    /// playOnAwake).</summary>
    internal interface IEngineActivation
    {
        void OnEngineActivated();
        void OnEngineDeactivated();
    }

    internal interface IClickable
    {
        /// <summary>Clicks it; false where Unity would not (not interactable).</summary>
        bool Click();
    }
}

namespace UnityStandIn
{
    public static class Engine
    {
        /// <summary>Every line logged through Debug since the last reset.</summary>
        public static IReadOnlyList<string> Logs { get { return Debug.Lines; } }

        /// <summary>Exceptions that the game's code threw inside messages, coroutines and invokes since the last reset.</summary>
        public static IReadOnlyList<Exception> Errors { get { return World.Errors; } }

        public static bool QuitRequested { get { return Application.QuitRequested; } }

        public static bool Quiet { get { return Debug.Quiet; } set { Debug.Quiet = value; } }

        /// <summary>Forgets every object, scene, pending call and input, sets time back to zero and, where
        /// UNITY_STANDIN_DATA names the data folder, deletes the saved files in it.</summary>
        public static void Reset()
        {
            World.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            string env = Environment.GetEnvironmentVariable("UNITY_STANDIN_DATA");
            if (!string.IsNullOrEmpty(env) && Directory.Exists(env))
            {
                foreach (string f in Directory.GetFiles(env)) File.Delete(f);
                foreach (string d in Directory.GetDirectories(env)) Directory.Delete(d, true);
            }
            foreach (MethodInfo m in s_Resets.Value) m.Invoke(null, null);
        }

        static readonly Lazy<List<MethodInfo>> s_Resets = new Lazy<List<MethodInfo>>(() =>
            AppDomain.CurrentDomain.GetAssemblies()
                .Where(a => a == typeof(Engine).Assembly || a.GetName().Name == "Assembly-CSharp")
                .SelectMany(a => a.GetTypes())
                .Select(t => t.GetMethod("ResetStatics", BindingFlags.Static | BindingFlags.NonPublic, null, Type.EmptyTypes, null))
                .Where(m => m != null).ToList());

        // ---- scenes ----

        /// <summary>Registers the builder of a scene: it creates the scene's objects and sets their fields, as
        /// loading the scene file would; they wake when it returns.</summary>
        public static void RegisterScene(string name, int buildIndex, Action builder)
        {
            SceneManager.Registered.RemoveAll(e => e.Name == name);
            SceneManager.Registered.Add(new SceneManager.Entry { Name = name, BuildIndex = buildIndex, Builder = builder });
        }

        /// <summary>Loads a registered scene now (Single).</summary>
        public static void LoadScene(string name)
        {
            var e = SceneManager.Registered.FirstOrDefault(x => x.Name == name);
            World.LoadSceneNow(name, e == null ? -1 : e.BuildIndex, e?.Builder, false);
        }

        /// <summary>Creates objects as a scene load does: Awake and OnEnable run once <paramref name="build"/>
        /// has returned, so the fields it sets are there when they run.</summary>
        public static void Build(Action build)
        {
            if (World.ActiveSceneHandle == 0) World.LoadSceneNow("Test", -1, build, false);
            else
            {
                World.BeginDefer();
                try { build(); }
                finally { World.EndDefer(); }
            }
        }

        public static T Build<T>(Func<T> build)
        {
            T result = default(T);
            Build(() => { result = build(); });
            return result;
        }

        // ---- frames ----

        /// <summary>Runs frames of 1/60 s each (times Time.timeScale for scaled time).</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        /// <summary>Runs frames for this many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            Step(Math.Max(1, (int)Math.Round(seconds / Time.FrameStep)));
        }

        /// <summary>Runs frames until the condition holds or the seconds pass; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 10f)
        {
            int frames = (int)(maxSeconds / Time.FrameStep);
            for (int i = 0; i < frames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        static void Frame()
        {
            float dt = Time.FrameStep;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.unscaledTime += dt;
            Time.realtimeSinceStartup += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            SceneManager.Tick();
            World.RunStarts();
            while (Time.timeScale > 0f && Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                float frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                World.Broadcast("FixedUpdate");
                PhysicsWorld.FixedStep();
                Coroutines.Resume(Coroutines.Phase.Fixed);
                Time.deltaTime = frameDelta;
            }
            PhysicsWorld.MouseEvents();
            World.Broadcast("Update");
            foreach (Component c in World.Components<Component>().ToList())
                if (c is IEngineTick t && (!(c is Behaviour b) || b.enabled)) t.EngineTick();
            Invokes.Run();
            Coroutines.Resume(Coroutines.Phase.Update);
            World.Broadcast("LateUpdate");
            Coroutines.Resume(Coroutines.Phase.EndOfFrame);
            World.ProcessDestroyQueue();
            if (Time.frameCount % 600 == 0) World.Compact();
            if (PlayerPrefs.Dirty) PlayerPrefs.Save();
        }

        /// <summary>Ends the program as Unity does: OnApplicationQuit on every behaviour, then the prefs are saved.</summary>
        public static void Quit()
        {
            World.BroadcastAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        // ---- input ----

        public static void SetKey(KeyCode key, bool held) { Input.SetKey(key, held); }

        /// <summary>Presses a key for one frame and releases it.</summary>
        public static void Tap(KeyCode key)
        {
            Input.SetKey(key, true);
            Step();
            Input.SetKey(key, false);
            Step();
        }

        public static void SetMouseButton(int button, bool held) { Input.SetKey(KeyCode.Mouse0 + button, held); }

        /// <summary>Sets an axis ("Mouse X", "Mouse Y", "Mouse ScrollWheel", or overrides "Horizontal"/"Vertical").</summary>
        public static void SetAxis(string axis, float value) { Input.SetAxis(axis, value); }

        public static void SetMousePosition(Vector3 position) { Input.mousePosition = position; }

        // ---- clicks ----

        /// <summary>Clicks the control on the active GameObject of that name, as a player's click would: an
        /// inactive or non-interactable control is skipped. Tells whether anything took the click.</summary>
        public static bool Click(string gameObjectName)
        {
            GameObject go = World.LiveObjects().FirstOrDefault(g => g.name == gameObjectName && g.activeInHierarchy && g.ComponentsList.Any(c => c is IClickable || c is IPointerClickHandler));
            return go != null && Click(go);
        }

        public static bool Click(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return false;
            bool taken = false;
            foreach (Component c in go.ComponentsList.ToArray())
            {
                if (c is Behaviour b && !b.isActiveAndEnabled) continue;
                if (c is IClickable clickable) taken |= clickable.Click();
                else if (c is IPointerClickHandler handler)
                {
                    handler.OnPointerClick(new PointerEventData { button = PointerEventData.InputButton.Left });
                    taken = true;
                }
            }
            return taken;
        }
    }
}
