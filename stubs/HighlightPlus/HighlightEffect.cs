// Stand-in for Highlight Plus's HighlightEffect: the outline/glow effect on an object's renderers. Nothing
// is drawn; it holds whether the object is highlighted and the settings its profile loads, for the code to read back.
using UnityEngine;

namespace HighlightPlus
{
    public class HighlightEffect : MonoBehaviour
    {
        public bool highlighted;
        public HighlightProfile profile;
        public float fadeInDuration;
        public float fadeOutDuration;
        public Color outlineColor = Color.black;

        /// <summary>Makes the profile this effect's profile and copies its settings in.</summary>
        public void ProfileLoad(HighlightProfile profile)
        {
            if (profile == null) return;
            this.profile = profile;
            profile.Load(this);
        }
    }
}
