// Stand-in for NGUI (outside code that can't be had here): text by key, read from `key = value` lines of a TextAsset.
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	static Localization mInstance;

	public static Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = new Localization();
			return mInstance;
		}
	}

	readonly Dictionary<string, string> mDictionary = new Dictionary<string, string>();

	public void Load(TextAsset asset)
	{
		if (asset == null || asset.text == null) return;
		mDictionary.Clear();
		foreach (var rawLine in asset.text.Split('\n'))
		{
			var line = rawLine.TrimEnd('\r');
			if (line.Length == 0 || line.StartsWith("//")) continue;
			int eq = line.IndexOf('=');
			if (eq <= 0) continue;
			var key = line.Substring(0, eq).Trim();
			var value = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
			mDictionary[key] = value;
		}
	}

	public string Get(string key)
	{
		if (key == null) return null;
		string value;
		return mDictionary.TryGetValue(key, out value) ? value : key;
	}
}
