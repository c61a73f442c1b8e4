/*
 * Computes SHA-256 hashes. It returns raw bytes for a UTF-8 string, or 64 uppercase hex characters
 * over the type name followed by the input, so the same name under different types yields
 * different hashes.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace HotTotem.EpicPrefs.Cryptography
{
	public static class EpicHasher
    {

        public static byte[] GetHash(string inputString)
        {
            HashAlgorithm algorithm = SHA256.Create();
            return algorithm.ComputeHash(Encoding.UTF8.GetBytes(inputString));
        }

        public static string GetHashString(Type type, string inputString)
        {
            StringBuilder sb = new StringBuilder();
            foreach (byte b in GetHash(type.ToString() + inputString))
                sb.Append(b.ToString("X2"));

            return sb.ToString();
        }

    }
}
