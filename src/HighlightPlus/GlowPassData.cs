/*
 * Serializable settings for one glow pass: offset, alpha and color.
 */
using System;
using UnityEngine;

namespace HighlightPlus {

    [Serializable]
    public struct GlowPassData {
        public float offset;
        public float alpha;
        public Color color;
    }

}
