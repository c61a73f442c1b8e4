// The game's save store: every progress value (money, skills, story, location...) is kept under a string key.
// A thin layer over PlayerPrefs, so values survive a restart; a bool is kept as 0/1 and a null key is never set.
using UnityEngine;

public static class SPrefs
{
    public static int GetInt(string key)
    {
        return key == null ? 0 : PlayerPrefs.GetInt(key, 0);
    }

    public static void SetInt(string key, int value)
    {
        if (key != null) PlayerPrefs.SetInt(key, value);
    }

    public static float GetFloat(string key)
    {
        return key == null ? 0f : PlayerPrefs.GetFloat(key, 0f);
    }

    public static void SetFloat(string key, float value)
    {
        if (key != null) PlayerPrefs.SetFloat(key, value);
    }

    public static string GetString(string key)
    {
        return key == null ? "" : PlayerPrefs.GetString(key, "");
    }

    public static void SetString(string key, string value)
    {
        if (key != null) PlayerPrefs.SetString(key, value ?? "");
    }

    public static bool GetBool(string key)
    {
        return GetInt(key) != 0;
    }

    public static void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    // Wipes the whole save (a new game).
    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }
}
