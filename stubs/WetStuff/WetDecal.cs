// Stand-in for Wet Stuff's WetDecal: a wetness decal holding its settings (Saturation); nothing is drawn.
using System;
using UnityEngine;

namespace PlaceholderSoftware.WetStuff
{
    [Serializable]
    public class DecalSettings
    {
        public float Saturation = 1f;
    }

    public class WetDecal : MonoBehaviour
    {
        public DecalSettings Settings = new DecalSettings();
    }
}
