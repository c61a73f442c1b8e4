// Stand-in for Unity's rendering components (no rendering happens): cameras, renderers, meshes,
// materials, textures and sprites hold what the code sets and compute what it reads back.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main { get { return null; } }
        public Ray ScreenPointToRay(Vector3 pos) { return new Ray(transform.position, transform.forward); }
    }

    public class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh { get; set; }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.one); } }
    }

    public class Texture : Object { }
    public class Sprite : Object { }
}
