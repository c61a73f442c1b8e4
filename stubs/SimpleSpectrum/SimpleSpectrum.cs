// Stand-in for Simple Spectrum's audio spectrum bars: holds the bar height scale; nothing is drawn.
using UnityEngine;

public class SimpleSpectrum : MonoBehaviour
{
    public float barYScale = 50f;
}
