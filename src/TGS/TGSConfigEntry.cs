/*
 * Serializable bundle of grid settings: visibility, territory, color, texture, tag and
 * crossability.
 */
using System;
using UnityEngine;

namespace TGS
{

    [Serializable]
    public struct TGSConfigEntry
    {
        public bool visible;
        public int territoryIndex;
        public Color color;
        public int textureIndex;
        public int tag;
        public bool canCross;
    }
}
