/*
 * Encrypts and decrypts byte arrays with AES, using a shared key asset and an IV stored per hash
 * in EpicPrefsInternalData. Encrypt looks up the IV for the given hash; if there is none, it
 * generates one and stores it through SetIV, so a later Decrypt with the same hash finds it.
 * Decrypt returns null when no IV is recorded. Both directions configure AES the same way (key
 * size from the key asset, 128-bit blocks, zero padding) and stream the data through one shared
 * helper.
 */
using HotTotem.EpicPrefs.Data;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

namespace HotTotem.EpicPrefs.Cryptography
{
    public class EpicCryptographer
    {

        EpicPrefsInternalData epicPrefsInternalData;

        EpicEncryptionKey encryptionKey;

        public EpicCryptographer(EpicEncryptionKey encryptionKey, EpicPrefsInternalData epicPrefsInternalData)
        {
            this.encryptionKey = encryptionKey;

            this.epicPrefsInternalData = epicPrefsInternalData;
        }


        /// <summary>
        /// Passes straight to SetIV, so an IV already stored for this hash is replaced and the
        /// state is saved.
        /// </summary>
        public void AddIV(string hash, byte[] iv) {
            epicPrefsInternalData.SetIV(hash, iv);
        }

        public byte[] Encrypt(byte[] data, string hash)
        {

            using (Aes aesAlg = Aes.Create())
            {

                aesAlg.KeySize = encryptionKey.keySize;
                aesAlg.BlockSize = 128;

                // Zero padding is not stripped on decryption: 5 input bytes encrypt to 16 bytes
                // and decrypt back as 16 bytes, the last 11 being zeros. A 16-byte input gets no
                // padding.
                aesAlg.Padding = PaddingMode.Zeros;

                aesAlg.Key = encryptionKey.key;

                byte[] ivBytes = epicPrefsInternalData.GetIV(hash);

                // The first encryption under a hash creates a random IV and persists it. Later
                // encryptions under the same hash reuse that IV.
                if (ivBytes == null) {
                    aesAlg.GenerateIV();
                    epicPrefsInternalData.SetIV(hash, aesAlg.IV);
                    ivBytes = aesAlg.IV;
                }
               


                aesAlg.IV = ivBytes;

                using (ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV))
                {
                    byte[] encryptedData = Cryptographer(data, encryptor);


                    

                    return encryptedData;
                }

            }
        }

        public byte[] Decrypt(byte[] data, string hash)
        {
            using (Aes aesAlg = Aes.Create())
            {
                aesAlg.KeySize = encryptionKey.keySize;
                aesAlg.BlockSize = 128;

                aesAlg.Padding = PaddingMode.Zeros;

                aesAlg.Key = encryptionKey.key;

                byte[] ivBytes = epicPrefsInternalData.GetIV(hash);

                // With no stored IV nothing can be decrypted, so null tells the caller nothing was
                // encrypted under this hash.
                if (ivBytes == null) {
                    return null;
                }



                aesAlg.IV = ivBytes;

                using (ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV))
                {
                    byte[] decryptedData = Cryptographer(data, decryptor);

                    return decryptedData;
                }
            }
        }


        byte[] Cryptographer(byte[] data, ICryptoTransform cryptionTransform)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (CryptoStream cs = new CryptoStream(ms, cryptionTransform, CryptoStreamMode.Write))
                {
                    
                    cs.Write(data, 0, data.Length);
                    // FlushFinalBlock must run before ToArray so that the last (padded) block
                    // reaches the memory stream.
                    cs.FlushFinalBlock();
                    return ms.ToArray();
                }
            }
        }
    }
}
