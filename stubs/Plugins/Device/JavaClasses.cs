// Stand-in for the phone's Java side (a device that can't be had here): the small Java library classes the game names.
using System.Collections.Generic;

namespace AndroidDevice
{
	/// <summary>android.os.Build$VERSION</summary>
	public static class BuildVersion
	{
		/// <summary>The phone runs Android 9.</summary>
		public static int SDK_INT
		{
			get { return 28; }
		}
	}

	/// <summary>java.util.Locale: the phone is set to Traditional Chinese (Taiwan).</summary>
	public class Locale
	{
		readonly string language;
		readonly string country;

		public Locale(string language, string country)
		{
			this.language = language;
			this.country = country;
		}

		public static Locale getDefault()
		{
			return new Locale("zh", "TW");
		}

		public string getLanguage()
		{
			return language;
		}

		public string getCountry()
		{
			return country;
		}
	}

	/// <summary>java.util.HashMap of strings</summary>
	public class HashMap
	{
		public readonly Dictionary<string, string> entries = new Dictionary<string, string>();

		/// <summary>Returns the previous value of the key, or null.</summary>
		public string put(string key, string value)
		{
			string previous;
			entries.TryGetValue(key, out previous);
			entries[key] = value;
			return previous;
		}
	}

	/// <summary>android.content.Intent</summary>
	public class Intent
	{
		public const string ACTION_MAIN = "android.intent.action.MAIN";
		public const string ACTION_VIEW = "android.intent.action.VIEW";

		public string action;
		public AndroidUri data;
		public string package;

		public Intent setAction(string action)
		{
			this.action = action;
			return this;
		}

		public Intent setData(object data)
		{
			this.data = data as AndroidUri;
			return this;
		}

		public override string ToString()
		{
			return "Intent " + action + (data != null ? " " + data : string.Empty) + (package != null ? " " + package : string.Empty);
		}
	}

	/// <summary>android.net.Uri</summary>
	public class AndroidUri
	{
		readonly string uri;

		AndroidUri(string uri)
		{
			this.uri = uri;
		}

		public static AndroidUri parse(string uriString)
		{
			return new AndroidUri(uriString);
		}

		public override string ToString()
		{
			return uri;
		}
	}
}
