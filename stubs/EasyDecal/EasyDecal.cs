// Stand-in for Easy Decal (ch.sycoforge.Decal): a decal component with its projector, texture atlas and
// placement, the box projector's candidate filtering event, and the mesh builder that merges decal meshes.
// Nothing is projected or drawn: a projector holds the mesh it was given; the merge is real.
using System.Collections.Generic;
using UnityEngine;
using ch.sycoforge.Decal.Projectors;

namespace ch.sycoforge.Decal
{
    public enum SourceMode { Decal, Mesh }

    /// <summary>A texture atlas: the material the decals that use it share.</summary>
    public class DecalTextureAtlas : ScriptableObject
    {
        public Material Material;
    }

    public abstract class DecalBase : MonoBehaviour
    {
        /// <summary>The parent of generated decal meshes (none here: nothing is generated).</summary>
        public static GameObject DecalRoot { get { return null; } }

        public Matrix4x4 LocalToWorldMatrix { get { return transform.localToWorldMatrix; } }
    }

    public class EasyDecal : DecalBase
    {
        public SourceMode Source = SourceMode.Decal;
        public DecalTextureAtlas Atlas;
        public ProjectorBase Projector;
    }
}

namespace ch.sycoforge.Decal.Projectors
{
    public delegate void CandidateProcessHandler(List<Collider> colliders);

    public abstract class ProjectorBase
    {
        /// <summary>The projected decal geometry.</summary>
        public Mesh Mesh;
    }

    public class BoxProjector : ProjectorBase
    {
        /// <summary>Raised with the colliders a projection would touch (no projection happens here); handlers may remove receivers from the list.</summary>
        public event CandidateProcessHandler OnCandidatesProcessed;
    }
}

namespace ch.sycoforge.Decal.Projectors.Geometry
{
    public enum RecreationMode { Native, Always }

    /// <summary>Collects meshes (vertices moved into one space) and builds one mesh of them.</summary>
    public class DynamicMesh
    {
        readonly List<Vector3> m_Vertices = new List<Vector3>();
        readonly List<int> m_Triangles = new List<int>();

        public DynamicMesh(GameObject root, RecreationMode mode) { }

        /// <summary>Adds the mesh's vertices, taken from its local space to world and then into the target's local space.</summary>
        public void Add(Mesh mesh, Matrix4x4 localToWorld, Matrix4x4 worldToLocal)
        {
            if (mesh == null) return;
            int offset = m_Vertices.Count;
            foreach (Vector3 v in mesh.vertices) m_Vertices.Add(worldToLocal.MultiplyPoint3x4(localToWorld.MultiplyPoint3x4(v)));
            foreach (int i in mesh.triangles) m_Triangles.Add(offset + i);
        }

        /// <summary>Writes the collected geometry into the mesh (a new one when null).</summary>
        public Mesh ConvertToMesh(Mesh mesh, bool recalculateNormals)
        {
            if (mesh == null) mesh = new Mesh();
            mesh.vertices = m_Vertices.ToArray();
            mesh.triangles = m_Triangles.ToArray();
            mesh.RecalculateBounds();
            return mesh;
        }
    }
}
