// Stand-in for THOR's thunderstorm: holds the chance of lightning per frame; no lightning is shown.
using UnityEngine;

namespace THOR
{
    public class THOR_Thunderstorm : MonoBehaviour
    {
        public float probability;
    }
}
