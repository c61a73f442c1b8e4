// Stand-in for Highlight Plus's HighlightProfile: a settings asset that an effect loads.
using UnityEngine;

namespace HighlightPlus
{
    public class HighlightProfile : ScriptableObject
    {
        public float fadeInDuration;
        public float fadeOutDuration;
        public Color outlineColor = Color.black;

        /// <summary>Copies these settings into the effect.</summary>
        public void Load(HighlightEffect effect)
        {
            effect.fadeInDuration = fadeInDuration;
            effect.fadeOutDuration = fadeOutDuration;
            effect.outlineColor = outlineColor;
        }
    }
}
