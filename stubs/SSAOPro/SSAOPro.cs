// Stand-in for SSAO Pro's camera effect (ambient occlusion), turned on and off by the settings; nothing is drawn.
using UnityEngine;

public class SSAOPro : MonoBehaviour
{
}
