/*
 * Record carrying one pref for import: name, bytes, IV, type, encryption and overwrite flags, and
 * a Changed value.
 */
using UnityEngine;

namespace HotTotem.EpicPrefs.Data 
{
    public class ImportPref
    {
        public string Name;
        public byte[] Data;
        public byte[] IV;
        public System.Type Type;
        public bool Encrypted;
        public bool Overwrite;
        public long Changed;
    }
}
