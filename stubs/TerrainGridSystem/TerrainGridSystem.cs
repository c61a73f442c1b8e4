// Stand-in for Terrain Grid System's main component; src/TGS holds the rest of the asset and names this
// type only in its delegates.
using UnityEngine;

namespace TGS
{
    public class TerrainGridSystem : MonoBehaviour
    {
    }
}
