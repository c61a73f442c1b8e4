// Stand-in for the A* Pathfinding Project's AstarPath (the scene's pathfinding graphs) and the node types
// GetNearest answers with. With no graphs here, the nearest node to a point is the point itself, walkable.
using UnityEngine;
using Pathfinding;

public class AstarPath : MonoBehaviour
{
    static AstarPath s_Active;

    /// <summary>The scene's AstarPath; one is made on first use when the scene has none.</summary>
    public static AstarPath active
    {
        get
        {
            if (s_Active == null) s_Active = new GameObject("AstarPath").AddComponent<AstarPath>();
            return s_Active;
        }
    }

    void Awake()
    {
        s_Active = this;
    }

    public NNInfo GetNearest(Vector3 position)
    {
        return new NNInfo(new GraphNode { Walkable = true, position = (Int3)position });
    }

    internal static void ResetStatics()
    {
        s_Active = null;
    }
}

namespace Pathfinding
{
    public class GraphNode
    {
        public bool Walkable;
        public Int3 position;
    }

    public struct NNInfo
    {
        public readonly GraphNode node;

        public NNInfo(GraphNode node)
        {
            this.node = node;
        }
    }

    /// <summary>An integer position in millimetres, as the graphs store them.</summary>
    public struct Int3
    {
        public const int Precision = 1000;
        public int x, y, z;

        public Int3(int x, int y, int z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static explicit operator Int3(Vector3 v)
        {
            return new Int3(Mathf.RoundToInt(v.x * Precision), Mathf.RoundToInt(v.y * Precision), Mathf.RoundToInt(v.z * Precision));
        }

        public static explicit operator Vector3(Int3 i)
        {
            return new Vector3(i.x / (float)Precision, i.y / (float)Precision, i.z / (float)Precision);
        }
    }
}
