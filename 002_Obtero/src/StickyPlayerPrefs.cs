/*
 * Wraps Unity's PlayerPrefs in static methods with matching names. The int, float and string
 * getters and setters, HasKey, DeleteKey, DeleteAll and Save pass their arguments through
 * unchanged. As with PlayerPrefs itself, the getters return the supplied default when the key is
 * absent.
 */
using UnityEngine;
using System.Text;


public class StickyPlayerPrefs
{
    private static byte[] bytesof( string key )
    {
        return Encoding.UTF8.GetBytes( key );
    }

    private static string stringof( byte[] data )
    {
        Debug.Log( "stringof: "+data.Length );
        return Encoding.UTF8.GetString(data);
    }

    public static void SetInt( string key, int value )
    {
        PlayerPrefs.SetInt( key, value );
    }
    /// <summary>
    /// With no default given this returns 0, as GetFloat does, while GetString falls back to an
    /// empty string.
    /// </summary>
    public static int GetInt(string key, int defaultValue = 0)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static void SetFloat(string key, float value)
    {
        PlayerPrefs.SetFloat(key, value);
    }
    public static float GetFloat(string key, float defaultValue = 0)
    {
        return PlayerPrefs.GetFloat(key, defaultValue);
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
    public static string GetString(string key, string defaultValue = "")
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }
    public static bool HasStickyKey(string key)
    {
        return false;
    }


    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Writes pending preference changes to disk through PlayerPrefs.Save.
    /// </summary>
    public static void Save()
    {
        PlayerPrefs.Save();
    }

    public static string ShowStickyAll()
    {
        return string.Empty;
    }

    public static void FixAccessibility()
    {
    }
}
