// Stand-in for Volumetric Light Beam's beam component: holds its intensity and update flag; nothing is drawn.
using UnityEngine;

namespace VLB
{
    public class VolumetricLightBeam : MonoBehaviour
    {
        public float intensityGlobal = 1f;
        public bool trackChangesDuringPlaytime;
    }
}
