/*
 * Callback given one Renderer during highlighting; it returns a bool.
 */
using UnityEngine;

namespace HighlightPlus {
    public delegate bool OnRendererHighlightEvent(Renderer renderer);
}
