// Stand-in for the rest of Unity's scene components used here (nothing is drawn or simulated): particle systems,
// wind zones, reflection probes, terrains, Gizmos, UnityEngine.Rendering's enums and the UIElements namespace.
using System.Linq;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class WindZone : Component
    {
        public float windMain { get; set; } = 1f;
        public float windTurbulence { get; set; } = 1f;
    }

    public sealed class ReflectionProbe : Behaviour
    {
        int m_Renders;

        public float farClipPlane { get; set; } = 1000f;
        public bool hdr { get; set; } = true;
        public Rendering.ReflectionProbeMode mode { get; set; } = Rendering.ReflectionProbeMode.Baked;

        /// <summary>Renders the probe (nothing to draw): the id of this render.</summary>
        public int RenderProbe() { return ++m_Renders; }
    }

    public sealed class TerrainData : Object
    {
        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);
    }

    /// <summary>A flat terrain: its height above its own origin is 0 everywhere.</summary>
    public sealed class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; } = new TerrainData();

        public static Terrain activeTerrain { get { return activeTerrains.FirstOrDefault(); } }
        public static Terrain[] activeTerrains { get { return World.Components<Terrain>().Where(t => t.enabled).ToArray(); } }

        public float SampleHeight(Vector3 worldPosition) { return 0f; }
    }

    /// <summary>Gizmos draw nothing; the colour is held.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawRay(Vector3 from, Vector3 direction) { }

        internal static void ResetStatics() { color = Color.white; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ReflectionProbeMode { Baked = 0, Realtime = 1, Custom = 2 }
}

namespace UnityEngine.UIElements
{
    // Imported only (GuardAI.cs): the namespace has to exist. Its one type is internal, so no public name
    // here can clash with UnityEngine.UI's.
    internal static class NamespaceAnchor { }
}
