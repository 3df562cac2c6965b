/*
 * Global-namespace class that forwards each call unchanged to UnityEngine.PlayerPrefs. Code that
 * imports UnityEngine at file level and names PlayerPrefs unqualified gets this class, because the
 * global namespace is searched before file-level using directives.
 */
using UnityEngine;

public class PlayerPrefs
{
    public static void DeleteAll()
    {
        UnityEngine.PlayerPrefs.DeleteAll();
    }

    public static string GetString(string key)
    {
        // Unity returns an empty string for a missing key; GetInt and GetFloat return 0.
        return UnityEngine.PlayerPrefs.GetString(key);
    }

    public static string GetString(string key, string defaultValue)
    {
        return UnityEngine.PlayerPrefs.GetString(key, defaultValue);
    }

    public static void SetString(string key, string val)
    {
        UnityEngine.PlayerPrefs.SetString(key, val);
    }

    public static int GetInt(string key)
    {
        return UnityEngine.PlayerPrefs.GetInt(key);
    }

    public static int GetInt(string key, int defaultValue)
    {
        return UnityEngine.PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetInt(string key, int val)
    {
        UnityEngine.PlayerPrefs.SetInt(key, val);
    }

    public static float GetFloat(string key)
    {
        return UnityEngine.PlayerPrefs.GetFloat(key);
    }

    public static float GetFloat(string key, float defaultValue)
    {
        return UnityEngine.PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetFloat(string key, float val)
    {
        UnityEngine.PlayerPrefs.SetFloat(key, val);
    }

    public static void Save()
    {
        // Writes pending changes to storage now instead of waiting for the application to quit.
        UnityEngine.PlayerPrefs.Save();
    }

    public static bool HasKey(string key)
    {
        return UnityEngine.PlayerPrefs.HasKey(key);
    }

    /**
     * @param key string
     * PlayerPrefsからkeyで指定した値を削除する。
     */
    public static void DeleteKey(string key)
    {
        UnityEngine.PlayerPrefs.DeleteKey(key);
    }
}
