// Stand-in for the front class of the HotTotem EpicPrefs asset: typed settings kept one file each, in the layout of
// src's EpicPrefsInternalData, serialized by HotTotem.Serializer and encrypted on request by src's EpicCryptographer.
using System.IO;
using System.Reflection;
using HotTotem.EpicPrefs.Cryptography;
using HotTotem.EpicPrefs.Data;
using HotTotem.Serializer;
using UnityEngine;

namespace HotTotem.EpicPrefs
{
    public static class EpicPrefs
    {
        static readonly string s_Location = Path.Combine("HotTotem", "EpicPrefs");
        static readonly MethodInfo s_CheckPath = typeof(EpicPrefsInternalData).GetMethod("CheckPath", BindingFlags.Instance | BindingFlags.NonPublic);
        static EpicPrefsInternalData s_Data;
        static EpicCryptographer s_Cryptographer;

        /// <summary>Loads the IV table (InternalData.epic) from the settings folder under Application.persistentDataPath,
        /// or sets it up on the first run. The first Get or Set calls it when the game has not.</summary>
        public static void Init()
        {
            string root = Path.Combine(Application.persistentDataPath, "EpicPrefs");
            string internalFile = Path.Combine(root, s_Location, "InternalData.epic");
            s_Data = File.Exists(internalFile)
                ? SerializationUtility.DeserializeValue<EpicPrefsInternalData>(File.ReadAllBytes(internalFile), DataFormat.Binary)
                : new EpicPrefsInternalData();
            s_Data.Initialize(root, s_Location);
            // The asset ships its key as an EpicEncryptionKey asset; here it is derived from the product's name.
            EpicEncryptionKey key = ScriptableObject.CreateInstance<EpicEncryptionKey>();
            key.keySize = 256;
            key.key = EpicHasher.GetHash(Application.companyName + "/" + Application.productName);
            s_Cryptographer = new EpicCryptographer(key, s_Data);
        }

        /// <summary>The setting's file: EpicPrefsInternalData's own path rule (a folder per type, the hash of type and name).</summary>
        static string FilePath<T>(string name, bool encrypted)
        {
            if (s_Data == null) Init();
            return (string)s_CheckPath.Invoke(s_Data, new object[] { name, typeof(T), encrypted });
        }

        public static void Set<T>(string name, T value, bool encrypted = false)
        {
            string path = FilePath<T>(name, encrypted);
            byte[] bytes = SerializationUtility.SerializeValue(value, DataFormat.Binary);
            if (encrypted) bytes = s_Cryptographer.Encrypt(bytes, EpicHasher.GetHashString(typeof(T), name));
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>The stored value, or the type's default when the setting was never set.</summary>
        public static T Get<T>(string name, bool encrypted = false)
        {
            string path = FilePath<T>(name, encrypted);
            if (!File.Exists(path)) return default(T);
            byte[] bytes = File.ReadAllBytes(path);
            if (encrypted) bytes = s_Cryptographer.Decrypt(bytes, EpicHasher.GetHashString(typeof(T), name));
            return bytes == null ? default(T) : SerializationUtility.DeserializeValue<T>(bytes, DataFormat.Binary);
        }

        public static int GetInt(string name, bool encrypted = false) { return Get<int>(name, encrypted); }
        public static void SetInt(string name, int value, bool encrypted = false) { Set(name, value, encrypted); }
        public static float GetFloat(string name, bool encrypted = false) { return Get<float>(name, encrypted); }
        public static void SetFloat(string name, float value, bool encrypted = false) { Set(name, value, encrypted); }
        public static void SetString(string name, string value, bool encrypted = false) { Set(name, value, encrypted); }

        /// <summary>Forgets the loaded IV table, so the next use reads the files again.</summary>
        internal static void ResetStatics()
        {
            s_Data = null;
            s_Cryptographer = null;
        }
    }
}
