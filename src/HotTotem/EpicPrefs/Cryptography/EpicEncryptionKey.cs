/*
 * Unity asset holding the AES key bytes and the key size in bits.
 */
using UnityEngine;

namespace HotTotem.EpicPrefs.Cryptography {
    public class EpicEncryptionKey : ScriptableObject
    {

        public int keySize;
        public byte[] key;
        

    }
}
