// The stand-in engine's world: every live object, the lifecycle as Unity orders it (Awake and OnEnable on
// activation, Start before the first Update, FixedUpdate, Update, coroutines, LateUpdate, OnDisable,
// OnDestroy), destruction at the end of the frame, and the scenes that hold the objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class World
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        static readonly List<Component> s_PendingAwake = new List<Component>();
        static readonly List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        static int s_DeferDepth;

        /// <summary>Exceptions thrown by the game's code during messages, coroutines and invokes (Unity logs them and goes on).</summary>
        internal static readonly List<Exception> Errors = new List<Exception>();

        // ---- objects ----

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < s_Objects.Count; i++)
                if (!s_Objects[i].m_Destroyed) yield return s_Objects[i];
        }

        internal static IEnumerable<T> Components<T>(bool includeInactive = false) where T : Component
        {
            foreach (GameObject go in LiveObjects().ToList())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.ComponentsList.ToArray())
                    if (c is T t && !c.m_Destroyed) yield return t;
            }
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
                return LiveObjects().Where(go => includeInactive || go.activeInHierarchy).ToList();
            var list = new List<Object>();
            foreach (GameObject go in LiveObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.ComponentsList)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
                }
            }
            return list;
        }

        // ---- lifecycle ----

        internal static void BeginDefer() { s_DeferDepth++; }

        internal static void EndDefer()
        {
            if (--s_DeferDepth > 0) return;
            while (s_PendingAwake.Count > 0)
            {
                Component[] pending = s_PendingAwake.ToArray();
                s_PendingAwake.Clear();
                foreach (Component c in pending)
                    if (!c.m_Destroyed && c.gameObject.activeInHierarchy) Activate(c);
            }
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb) s_Behaviours.Add(mb);
            else if (!(c is IEngineActivation)) return;
            if (s_DeferDepth > 0) s_PendingAwake.Add(c);
            else if (c.gameObject.activeInHierarchy) Activate(c);
        }

        /// <summary>Awake and OnEnable for a script; for an engine component, its activation.</summary>
        static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb))
            {
                if (c is IEngineActivation a && !c.m_EngineActive && (!(c is Behaviour b) || b.enabled))
                {
                    c.m_EngineActive = true;
                    a.OnEngineActivated();
                }
                return;
            }
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
                if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy) return;
            }
            if (mb.enabled && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
                if (!mb.m_Started && !s_StartQueue.Contains(mb)) s_StartQueue.Add(mb);
            }
        }

        static void Deactivate(Component c)
        {
            if (!(c is MonoBehaviour mb))
            {
                if (c is IEngineActivation a && c.m_EngineActive)
                {
                    c.m_EngineActive = false;
                    a.OnEngineDeactivated();
                }
                return;
            }
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            if (b.m_Destroyed) return;
            if (b.enabled)
            {
                if (b.gameObject.activeInHierarchy && s_DeferDepth == 0) Activate(b);
            }
            else Deactivate(b);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            bool wasActive = go.activeInHierarchy;
            go.SetActiveQuiet(value);
            OnHierarchyActiveChanged(go, wasActive);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable through a hierarchy whose activeInHierarchy changed.</summary>
        internal static void OnHierarchyActiveChanged(GameObject go, bool wasActive)
        {
            bool nowActive = go.activeInHierarchy;
            if (wasActive == nowActive) return;
            List<GameObject> all = go.SelfAndDescendants().ToList();
            if (nowActive)
            {
                if (s_DeferDepth > 0)
                {
                    foreach (GameObject g in all)
                        foreach (Component c in g.ComponentsList)
                            if ((c is MonoBehaviour || c is IEngineActivation) && !s_PendingAwake.Contains(c)) s_PendingAwake.Add(c);
                    return;
                }
                foreach (GameObject g in all)
                    foreach (Component c in g.ComponentsList.ToArray())
                        if (!c.m_Destroyed && g.activeInHierarchy) Activate(c);
            }
            else
            {
                foreach (GameObject g in all)
                    foreach (Component c in g.ComponentsList.ToArray())
                        if (!c.m_Destroyed)
                        {
                            Deactivate(c);
                            if (c is MonoBehaviour mb) Coroutines.Stop(mb, x => true);
                        }
            }
        }

        // ---- messages ----

        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();

        /// <summary>A message method found by name on the class or its bases, whatever its access modifier.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!s_Messages.TryGetValue(type, out var table)) s_Messages[type] = table = new Dictionary<string, MethodInfo>();
            if (table.TryGetValue(name, out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
            {
                MethodInfo[] candidates = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && !x.IsGenericMethodDefinition && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).ToArray();
                if (candidates.Length > 0) m = candidates[0];
            }
            table[name] = m;
            return m;
        }

        /// <summary>Calls a message on one behaviour; an exception is logged and the world goes on, as in Unity.</summary>
        internal static object Call(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null) return null;
            return CallMethod(mb, m, arg);
        }

        internal static object CallMethod(object target, MethodInfo m, object arg)
        {
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg };
            try
            {
                object result = m.Invoke(m.IsStatic ? null : target, args);
                if (result is IEnumerator e && target is MonoBehaviour mb && (m.Name == "Start" || m.Name.StartsWith("On")) && m.ReturnType == typeof(IEnumerator))
                {
                    if (!mb.m_Destroyed && mb.gameObject.activeInHierarchy) Coroutines.Start(mb, e, m.Name);
                    return null;
                }
                return result;
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
                Errors.Add(ex.InnerException);
                return null;
            }
        }

        /// <summary>Invoke by method name with arguments (Invoke, StartCoroutine(string)).</summary>
        internal static object Invoke(MonoBehaviour mb, string methodName, object[] args)
        {
            MethodInfo m = null;
            for (Type t = mb.GetType(); t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + methodName + " couldn't be called.");
                return null;
            }
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
                Errors.Add(ex.InnerException);
                return null;
            }
        }

        /// <summary>Sends a message to every MonoBehaviour of a GameObject (disabled ones too, as Unity does for
        /// physics messages when <paramref name="enabledOnly"/> is false).</summary>
        internal static bool SendMessage(GameObject go, string message, object arg, bool enabledOnly)
        {
            bool received = false;
            foreach (Component c in go.ComponentsList.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                if (enabledOnly && !mb.isActiveAndEnabled) continue;
                MethodInfo m = FindMethod(mb.GetType(), message);
                if (m == null) continue;
                received = true;
                CallMethod(mb, m, arg);
            }
            return received;
        }

        // ---- the frame ----

        internal static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                MonoBehaviour[] queue = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (MonoBehaviour mb in queue)
                {
                    if (mb.m_Destroyed || mb.m_Started || !mb.isActiveAndEnabled) continue;
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            }
        }

        internal static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && mb.isActiveAndEnabled) Call(mb, message);
        }

        /// <summary>Broadcast to every awake behaviour (OnApplicationQuit).</summary>
        internal static void BroadcastAll(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken) Call(mb, message);
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void ProcessDestroyQueue()
        {
            var due = s_DestroyQueue.Where(p => p.Value <= Time.time).ToList();
            foreach (var p in due) s_DestroyQueue.Remove(p);
            foreach (var p in due) if (!p.Key.m_Destroyed) DestroyNow(p.Key);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                List<GameObject> all = go.SelfAndDescendants().ToList();
                foreach (GameObject g in all)
                    foreach (Component c in g.ComponentsList.ToArray())
                        Deactivate(c);
                foreach (GameObject g in all)
                    foreach (Component c in g.ComponentsList.ToArray())
                        if (c is MonoBehaviour mb && mb.m_Awoken) Call(mb, "OnDestroy");
                go.transform.SetParentQuiet(null);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.ComponentsList) Kill(c);
                    g.m_Destroyed = true;
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                Deactivate(c);
                if (c is MonoBehaviour mb && mb.m_Awoken) Call(mb, "OnDestroy");
                c.gameObject.ComponentsList.Remove(c);
                Kill(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Kill(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Remove(mb);
                Coroutines.Stop(mb, x => true);
                Invokes.Cancel(mb, null);
            }
        }

        // ---- scenes ----

        internal const int DontDestroyHandle = -1;
        internal static readonly List<Scene> Scenes = new List<Scene>();
        static int s_NextSceneHandle = 1;
        internal static int ActiveSceneHandle;
        static int s_BuildSceneHandle;

        internal static int CurrentSceneHandle { get { return s_BuildSceneHandle != 0 ? s_BuildSceneHandle : ActiveSceneHandle; } }

        internal static Scene SceneOf(int handle)
        {
            if (handle == DontDestroyHandle) return new Scene(DontDestroyHandle, "DontDestroyOnLoad", -1);
            foreach (Scene s in Scenes) if (s.handle == handle) return s;
            return default(Scene);
        }

        internal static void MoveToDontDestroy(GameObject root)
        {
            foreach (GameObject g in root.SelfAndDescendants()) g.m_SceneHandle = DontDestroyHandle;
        }

        /// <summary>Loads a scene now: Single unloads every scene first (but DontDestroyOnLoad); the builder
        /// creates the scene's objects, which wake once it returns.</summary>
        internal static Scene LoadSceneNow(string name, int buildIndex, Action builder, bool additive)
        {
            // Unity's SceneManager.LoadScene finishes loading in the next frame. This stub instead
            // destroys the old scenes, builds the new one and raises sceneLoaded before it
            // returns.
            if (!additive)
            {
                foreach (GameObject go in LiveObjects().Where(g => g.transform.parent == null && g.m_SceneHandle != DontDestroyHandle).ToList())
                    DestroyNow(go);
                Scenes.Clear();
            }
            Scene scene = new Scene(s_NextSceneHandle++, name, buildIndex);
            Scenes.Add(scene);
            if (!additive || ActiveSceneHandle == 0 || !Scenes.Any(s => s.handle == ActiveSceneHandle)) ActiveSceneHandle = scene.handle;
            int previous = s_BuildSceneHandle;
            s_BuildSceneHandle = scene.handle;
            BeginDefer();
            try
            {
                if (builder != null) builder();
                else Debug.Log("Scene '" + name + "' has no builder here: it loads empty.");
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                Errors.Add(ex);
            }
            finally
            {
                s_BuildSceneHandle = previous;
                EndDefer();
            }
            SceneManager.RaiseSceneLoaded(scene, additive ? LoadSceneMode.Additive : LoadSceneMode.Single);
            return scene;
        }

        /// <summary>
        /// Unity refuses to unload the last loaded scene. This stub unloads it anyway and then
        /// leaves no active scene, with handle 0.
        /// </summary>
        internal static void UnloadSceneNow(Scene scene)
        {
            foreach (GameObject go in LiveObjects().Where(g => g.transform.parent == null && g.m_SceneHandle == scene.handle).ToList())
                DestroyNow(go);
            Scenes.RemoveAll(s => s.handle == scene.handle);
            if (ActiveSceneHandle == scene.handle) ActiveSceneHandle = Scenes.Count > 0 ? Scenes[0].handle : 0;
        }

        internal static GameObject[] RootsOf(int handle)
        {
            return LiveObjects().Where(g => g.transform.parent == null && g.m_SceneHandle == handle).ToArray();
        }

        /// <summary>Forgets every object and every pending call (between tests).</summary>
        internal static void Clear()
        {
            foreach (GameObject go in s_Objects) { go.m_Destroyed = true; foreach (Component c in go.ComponentsList) c.m_Destroyed = true; }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_StartQueue.Clear();
            s_PendingAwake.Clear();
            s_DestroyQueue.Clear();
            s_DeferDepth = 0;
            Errors.Clear();
            Scenes.Clear();
            ActiveSceneHandle = 0;
            s_BuildSceneHandle = 0;
        }

        /// <summary>Drops destroyed objects from the lists now and then.</summary>
        internal static void Compact() { s_Objects.RemoveAll(g => g.m_Destroyed); }
    }
}
