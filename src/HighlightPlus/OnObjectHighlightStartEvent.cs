/*
 * Callback given a GameObject as highlighting starts; it returns a bool.
 */
using UnityEngine;

namespace HighlightPlus {
    public delegate bool OnObjectHighlightStartEvent(GameObject obj);
}
