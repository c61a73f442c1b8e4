/*
 * Callback given the GameObject whose highlight ends; it returns nothing.
 */
using UnityEngine;

namespace HighlightPlus {
    public delegate void OnObjectHighlightEndEvent(GameObject obj);
}
