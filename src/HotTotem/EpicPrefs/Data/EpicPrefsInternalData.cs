/*
 * Holds and persists the library's internal state: IVs keyed by hash, a setup flag, and checksums
 * of the last imported external data. Initialize must run before GetIV or SetIV, because it sets
 * the paths and, on the first run, creates the IV dictionary. It then loads a bundled
 * external-data resource. For each of its three sections whose checksum differs from the stored
 * one, it writes pref files or merges IVs, honouring each entry's overwrite flag, then records the
 * new checksum and saves. Every save writes this whole object to InternalData.epic.
 */
using HotTotem.Serializer;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using HotTotem.EpicPrefs.Cryptography;
using HotTotem.EpicPrefs.Data;

namespace HotTotem.EpicPrefs.Data
{
    public class EpicPrefsInternalData {

        private string PATH;

        private string LOCATION = "HotTotem\\EpicPrefs\\";

        readonly int MajorVersionNumber = 4;
        readonly int BuildVersionNumber = 1;
        /// <summary>
        /// Nothing assigns this field, so it stays 0 and Version reads "4.0.1".
        /// </summary>
        readonly int MinorVersionNumber;

        public string Version
        {
            get {
                return MajorVersionNumber.ToString() + "." + MinorVersionNumber.ToString() + "." + BuildVersionNumber.ToString();
            }
        }

        /// <summary>
        /// Marked for the serializer so that the private IV dictionary is written out by
        /// SaveInternalData and comes back when the object is loaded.
        /// </summary>
        [OdinSerialize]
        Dictionary<string, byte[]> encryptionIVs;

        /// <summary>
        /// After the first Initialize this is true. On later runs the dictionary is not recreated,
        /// so it has to come from deserialized data.
        /// </summary>
        public bool InitialSetupCompleted;

 
        /// <summary>
        /// Checksums of the non-encrypted, encrypted and IV sections last applied from the external
        /// data. A match means that section is skipped.
        /// </summary>
        public string ChecksumNE;
        public string ChecksumE;
        public string ChecksumIV;


        public void Initialize(string path, string location) {

			PATH = path;

            LOCATION = location;

            if (!InitialSetupCompleted)
            {
                encryptionIVs = new Dictionary<string, byte[]>();

                if (!Directory.Exists(Path.Combine(PATH, LOCATION)))
                {
                    Directory.CreateDirectory(Path.Combine(PATH, LOCATION));
                }


                InitialSetupCompleted = true;

                SaveInternalData();
            }



            // Resources.Load returns null when the asset is absent, and then no import takes
            // place.
            TextAsset epicZeusInitialDataRelaceMetaData = Resources.Load<TextAsset>("HotTotemAssets/EpicPrefs/EpicPrefsExternalData");

            if (epicZeusInitialDataRelaceMetaData != null) {

                EpicPrefsExternalData externalData = SerializationUtility.DeserializeValue<EpicPrefsExternalData>(epicZeusInitialDataRelaceMetaData.bytes, DataFormat.Binary);



                // The checksum is recorded and saved only after the files are written, so the next
                // start skips this section unless the bundled data has changed.
                if (externalData.ChecksumE != ChecksumE)
                {
                    foreach (KeyValuePair<Type, Dictionary<string, KeyValuePair<byte[], bool>>> pair in externalData.EncryptedEpicPrefs)
                    {
                        foreach (KeyValuePair<string, KeyValuePair<byte[], bool>> val in pair.Value)
                        {
                            string filePath = CheckPath(val.Key, pair.Key, true);
                            // The bool in each entry is an overwrite flag. When true, the file is
                            // replaced. When false, the file is written only if none exists, which
                            // keeps values the user has already changed.
                            if (val.Value.Value)
                            {
                                File.WriteAllBytes(filePath, val.Value.Key);
                            }
                            else
                            {
                                if (!File.Exists(filePath))
                                {
                                    File.WriteAllBytes(filePath, val.Value.Key);
                                }
                            }

                        }
                    }

                    ChecksumE = externalData.ChecksumE;
                    SaveInternalData();
                }

                if (externalData.ChecksumNE != ChecksumNE)
                {
                    foreach (KeyValuePair<Type, Dictionary<string, KeyValuePair<byte[], bool>>> pair in externalData.NonEncryptedEpicPrefs)
                    {
                        foreach (KeyValuePair<string, KeyValuePair<byte[], bool>> val in pair.Value)
                        {
                            string filePath = CheckPath(val.Key, pair.Key, false);
                            if (val.Value.Value)
                            {
                                File.WriteAllBytes(filePath, val.Value.Key);
                            }
                            else
                            {
                                if (!File.Exists(filePath))
                                {
                                    File.WriteAllBytes(filePath, val.Value.Key);
                                }
                            }

                        }
                    }

                    ChecksumNE = externalData.ChecksumNE;
                    SaveInternalData();
                }

                // IVs are merged into the dictionary rather than written as files, following the
                // same overwrite rule.
                if (externalData.ChecksumIV != ChecksumIV)
                {
                    foreach (KeyValuePair<string, KeyValuePair<byte[], bool>> val in externalData.InitializationVectors)
                    {

                        if (val.Value.Value)
                        {
                            encryptionIVs[val.Key] = val.Value.Key;
                        }
                        else
                        {
                            if (!encryptionIVs.ContainsKey(val.Key))
                            {
                                encryptionIVs[val.Key] = val.Value.Key;
                            }
                        }

                    }
                    ChecksumIV = externalData.ChecksumIV;
                    SaveInternalData();
                }
            }
        }

            public byte[] GetIV(string hash) 
            {
                // An unknown hash yields null, which Decrypt treats as nothing stored.
                if (encryptionIVs.ContainsKey(hash))
                {
                    return encryptionIVs[hash];
                }
                else {
                    return null;
                }
            }

            public void SetIV(string hash, byte[] iv)
            {
                if (encryptionIVs.ContainsKey(hash)) {

                    // == on byte[] compares references, so an equal IV held in a different array
                    // still overwrites the entry and triggers a save.
                    if (encryptionIVs[hash] == iv) {
                        return;
                    }

                }
            
                encryptionIVs[hash] = iv;
                // Every change rewrites the whole state file immediately.
                SaveInternalData();
            }


            void SaveInternalData() {

                // The folder PATH/LOCATION is created by Initialize on the first run, so it must
                // exist before this write.
                string filePath = Path.Combine(PATH, LOCATION, "InternalData.epic");

                byte[] bytes = SerializationUtility.SerializeValue<EpicPrefsInternalData>(this, DataFormat.Binary);
                File.WriteAllBytes(filePath, bytes);
                
            }

            /// <summary>
            /// Builds a pref's file path directly under PATH, in a subfolder named after the type.
            /// The type name is stripped to letters, digits and hyphens, and
            /// "SystemCollectionsGeneric" is shortened to "Coll"; for example, List&lt;string&gt;
            /// gives "CollList1SystemString". When encrypted, the subfolder is placed under
            /// "Encrypted". The folder is created, and the file name is the hex hash of type and
            /// name plus ".epic".
            /// </summary>
            string CheckPath(string name, Type type, bool encrypted)
            {
                string path = PATH; ;

                string regexSearch = type.ToString();

                regexSearch = new Regex("[^a-zA-Z0-9\\-]").Replace(regexSearch, "");

                regexSearch = regexSearch.Replace("SystemCollectionsGeneric", "Coll");
                char[] invalids = Path.GetInvalidFileNameChars();
                foreach (char invalid in invalids)
                {
                    regexSearch = regexSearch.Replace(invalid.ToString(), "");
                }


                if (encrypted)
                {
                    path = Path.Combine(path, "Encrypted", regexSearch);
                }
                else
                {
                    path = Path.Combine(path, regexSearch);
                }


                // The directory is created here so that callers can write to the returned path
                // straight away.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                path = Path.Combine(path, EpicHasher.GetHashString(type, name) + ".epic");
                return path;
            }
        }
}
