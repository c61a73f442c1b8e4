// Stand-in for EpicPrefs' bundle of shipped default settings (the optional Resources asset that
// EpicPrefsInternalData.Initialize imports): per-type files, encrypted or not, their IVs and checksums.
using System;
using System.Collections.Generic;

namespace HotTotem.EpicPrefs.Data
{
    public class EpicPrefsExternalData
    {
        public string ChecksumE;
        public string ChecksumNE;
        public string ChecksumIV;

        /// <summary>Per setting type: setting name → (file bytes, overwrite an existing file).</summary>
        public Dictionary<Type, Dictionary<string, KeyValuePair<byte[], bool>>> EncryptedEpicPrefs = new Dictionary<Type, Dictionary<string, KeyValuePair<byte[], bool>>>();
        public Dictionary<Type, Dictionary<string, KeyValuePair<byte[], bool>>> NonEncryptedEpicPrefs = new Dictionary<Type, Dictionary<string, KeyValuePair<byte[], bool>>>();

        /// <summary>Setting hash → (IV, overwrite a stored IV).</summary>
        public Dictionary<string, KeyValuePair<byte[], bool>> InitializationVectors = new Dictionary<string, KeyValuePair<byte[], bool>>();
    }
}
