// Stand-in for JoshH's UIGradient (a gradient tint on a UI graphic): its intensity, 0..1, and enabled.
using UnityEngine;

namespace JoshH.UI
{
    public class UIGradient : MonoBehaviour
    {
        [SerializeField, Range(0f, 1f)] float intensity = 1f;

        public float Intensity { get { return intensity; } set { intensity = Mathf.Clamp01(value); } }
    }
}
