// Stand-in for UnityEngine.SceneManagement: scenes are built by builders that the host and the tests register
// by name and build index (the engine's part of loading a scene file); a scene with no builder loads empty.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal Action m_Complete;
        internal int m_ReadyFrame;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }

        /// <summary>Finishes the operation on the first frame after the one that asked for it.</summary>
        internal void Tick()
        {
            if (isDone) return;
            if (Time.frameCount < m_ReadyFrame) { progress = 0.5f; return; }
            progress = 0.9f;
            m_Complete?.Invoke();
            progress = 1f;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly int m_Handle;
        readonly string m_Name;
        readonly int m_BuildIndex;

        internal Scene(int handle, string name, int buildIndex) { m_Handle = handle; m_Name = name; m_BuildIndex = buildIndex; }

        public int handle { get { return m_Handle; } }
        public string name { get { return m_Name; } }
        public int buildIndex { get { return m_BuildIndex; } }
        /// <summary>
        /// The path is always built from the scene's name under Assets/Scenes, unlike Unity, which
        /// gives the path where the scene asset actually sits in the project.
        /// </summary>
        public string path { get { return "Assets/Scenes/" + m_Name + ".unity"; } }
        public bool isLoaded { get { int h = m_Handle; return h != 0 && (h == World.DontDestroyHandle || World.Scenes.Any(s => s.m_Handle == h)); } }
        public bool IsValid() { return m_Handle != 0; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects() { return World.RootsOf(m_Handle); }

        public static bool operator ==(Scene a, Scene b) { return a.m_Handle == b.m_Handle; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Handle != b.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && s.m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }

    public static class SceneManager
    {
        internal sealed class Entry
        {
            internal string Name;
            internal int BuildIndex;
            internal Action Builder;
        }

        internal static readonly List<Entry> Registered = new List<Entry>();
        static readonly List<AsyncOperation> s_Pending = new List<AsyncOperation>();

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static int sceneCount { get { return World.Scenes.Count; } }

        internal static void RaiseSceneLoaded(Scene s, LoadSceneMode mode) { sceneLoaded?.Invoke(s, mode); }

        static Entry Find(string name) { return Registered.FirstOrDefault(e => e.Name == name || e.Name.EndsWith("/" + name)); }

        static Entry Find(int index)
        {
            Entry e = Registered.FirstOrDefault(x => x.BuildIndex == index);
            if (e == null) Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
            return e;
        }

        public static Scene GetActiveScene() { return World.SceneOf(World.ActiveSceneHandle); }

        /// <summary>
        /// Only an exact match on the name is found here, while Unity also accepts the scene's path
        /// or the last part of its build-settings name.
        /// </summary>
        public static Scene GetSceneByName(string name) { return World.Scenes.FirstOrDefault(s => s.name == name); }
        public static Scene GetSceneByBuildIndex(int buildIndex) { return World.Scenes.FirstOrDefault(s => s.buildIndex == buildIndex); }

        /// <summary>As in Unity, the load happens at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Entry e = Find(sceneName);
            // A name with no registered entry still queues a load, of an empty scene with build
            // index -1, where Unity logs an error and loads nothing.
            Queue(sceneName, e == null ? -1 : e.BuildIndex, e?.Builder, mode, 0);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            Entry e = Find(sceneBuildIndex);
            if (e != null) Queue(e.Name, e.BuildIndex, e.Builder, mode, 0);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Entry e = Find(sceneName);
            // For an unregistered name this still returns a working operation that loads an empty
            // scene, where Unity logs an error and returns null.
            return Queue(sceneName, e == null ? -1 : e.BuildIndex, e?.Builder, mode, 2);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
        {
            Entry e = Find(sceneBuildIndex);
            return e == null ? null : Queue(e.Name, e.BuildIndex, e.Builder, mode, 2);
        }

        static AsyncOperation Queue(string name, int index, Action builder, LoadSceneMode mode, int frames)
        {
            var op = new AsyncOperation { m_ReadyFrame = Time.frameCount + frames };
            op.m_Complete = () => World.LoadSceneNow(name, index, builder, mode == LoadSceneMode.Additive);
            s_Pending.Add(op);
            return op;
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync. This function is not safe to use during triggers and under other circumstances.")]
        public static bool UnloadScene(string sceneName)
        {
            Scene s = GetSceneByName(sceneName);
            if (!s.IsValid()) return false;
            World.UnloadSceneNow(s);
            return true;
        }

        [Obsolete("Use SceneManager.UnloadSceneAsync.")]
        public static bool UnloadScene(int sceneBuildIndex)
        {
            Scene s = GetSceneByBuildIndex(sceneBuildIndex);
            if (!s.IsValid()) return false;
            World.UnloadSceneNow(s);
            return true;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            Scene s = GetSceneByName(sceneName);
            if (!s.IsValid()) return null;
            var op = new AsyncOperation { m_ReadyFrame = Time.frameCount + 1, m_Complete = () => World.UnloadSceneNow(s) };
            s_Pending.Add(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene.name); }

        /// <summary>Runs at the start of each frame: finishes the loads and unloads that are due.</summary>
        internal static void Tick()
        {
            foreach (AsyncOperation op in s_Pending.ToArray())
            {
                op.Tick();
                if (op.isDone) s_Pending.Remove(op);
            }
        }

        internal static void ResetStatics()
        {
            Registered.Clear();
            s_Pending.Clear();
            sceneLoaded = null;
        }
    }
}
