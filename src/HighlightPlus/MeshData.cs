/*
 * Pairs a renderer with the number of its sub-meshes.
 */
using UnityEngine;

namespace HighlightPlus {

    public struct MeshData {
        public Renderer renderer;
        public int subMeshCount;
    }

}
