// Stand-in for the PlayerPrefsX helper script (outside code that can't be had here): an int array kept in one PlayerPrefs string.
using System;
using System.Linq;
using UnityEngine;

public static class PlayerPrefsX
{
	public static int[] GetIntArray(string key)
	{
		string value = PlayerPrefs.GetString(key, "");
		return value.Length == 0 ? new int[0] : value.Split(',').Select(int.Parse).ToArray();
	}

	public static bool SetIntArray(string key, int[] values)
	{
		PlayerPrefs.SetString(key, string.Join(",", values));
		return true;
	}
}
