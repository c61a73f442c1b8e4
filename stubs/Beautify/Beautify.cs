// Stand-in for Beautify's camera effect: holds the depth-of-field focus target; nothing is drawn.
using UnityEngine;

namespace BeautifyEffect
{
    public class Beautify : MonoBehaviour
    {
        public Transform depthOfFieldTargetFocus;
    }
}
