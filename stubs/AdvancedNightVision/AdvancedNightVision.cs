// Stand-in for Nephasto's Advanced Night Vision camera effect: holds whether it is on; nothing is drawn.
using UnityEngine;

namespace Nephasto.AdvancedNightVisionAsset
{
    public class AdvancedNightVision : MonoBehaviour
    {
        public bool On;
    }
}
