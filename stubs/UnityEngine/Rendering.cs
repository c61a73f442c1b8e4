// Stand-in for Unity's rendering components (no rendering happens): cameras, renderers, meshes,
// materials, textures, sprites, text meshes and lights hold what the code sets and compute what it reads back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A pinhole camera over the screen (Screen.width × Screen.height); fieldOfView is vertical.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return World.Components<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        static float Width { get { return Screen.width; } }
        static float Height { get { return Screen.height; } }

        /// <summary>The direction, in camera space with z = 1, through a screen point.</summary>
        Vector3 LocalDirection(Vector3 screen)
        {
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3((2f * screen.x / Width - 1f) * t * Width / Height, (2f * screen.y / Height - 1f) * t, 1f);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 dir = transform.rotation * LocalDirection(pos);
            return new Ray(transform.position + dir * nearClipPlane, dir);
        }

        /// <summary>The world point at depth pos.z in front of the camera under the screen point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 pos)
        {
            return transform.position + transform.rotation * (LocalDirection(pos) * pos.z);
        }

        /// <summary>The screen point of a world point, z being its depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (pos - transform.position);
            float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = local.x / (local.z * t * Width / Height), y = local.y / (local.z * t);
            return new Vector3((x + 1f) * 0.5f * Width, (y + 1f) * 0.5f * Height, local.z);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        internal Material() { }

        public Vector2 mainTextureOffset { get; set; }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }
        public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color c) ? c : name == "_Color" ? Color.white : default(Color); }
    }

    public class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        int[] m_Triangles = new int[0];

        public Mesh() { }

        public Bounds bounds { get; set; }

        /// <summary>A copy of the vertices, as in Unity; setting them does not move the bounds until RecalculateBounds.</summary>
        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])(value ?? new Vector3[0]).Clone(); } }
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = (int[])(value ?? new int[0]).Clone(); } }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { bounds = default(Bounds); return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            bounds = b;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class Renderer : Component
    {
        Material m_Material;

        public bool enabled { get; set; } = true;

        public Material material { get { return m_Material ?? (m_Material = new Material { name = "Default-Material (Instance)" }); } set { m_Material = value; } }

        /// <summary>World bounds: the MeshFilter's mesh bounds through the transform, else a unit box scaled by lossyScale.</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter mf = GetComponent<MeshFilter>();
                if (mf == null || mf.sharedMesh == null) return new Bounds(transform.position, transform.lossyScale);
                Bounds local = mf.sharedMesh.bounds;
                Matrix4x4 m = transform.localToWorldMatrix;
                var b = new Bounds(m.MultiplyPoint3x4(local.center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 e = local.extents;
                    b.Encapsulate(m.MultiplyPoint3x4(local.center + new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z)));
                }
                return b;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color { get; set; } = Color.white;
    }

    public class Texture : Object
    {
        internal Texture() { }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
    }

    public sealed class Sprite : Object
    {
        internal Sprite() { }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture != null ? texture.name : "" };
        }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float shadowStrength { get; set; } = 1f;
    }
}
