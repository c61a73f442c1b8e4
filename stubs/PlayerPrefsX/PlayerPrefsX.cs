// Stand-in for PlayerPrefsX (ArrayPrefs2): int arrays kept in PlayerPrefs, one string per key.
using System;
using System.Globalization;
using UnityEngine;

public static class PlayerPrefsX
{
    public static bool SetIntArray(string key, int[] intArray)
    {
        PlayerPrefs.SetString(key, string.Join(",", Array.ConvertAll(intArray, i => i.ToString(CultureInfo.InvariantCulture))));
        return true;
    }

    /// <summary>The array stored under the key; an empty one when none is.</summary>
    public static int[] GetIntArray(string key)
    {
        string s = PlayerPrefs.GetString(key);
        return s.Length == 0 ? new int[0] : Array.ConvertAll(s.Split(','), p => int.Parse(p, CultureInfo.InvariantCulture));
    }
}
