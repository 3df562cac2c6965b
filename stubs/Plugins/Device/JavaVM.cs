// Stand-in for the phone's Java side (a device that can't be had here): maps the Java class names the game names to the C# classes below.
using System;
using System.Collections.Generic;

namespace AndroidDevice
{
	/// <summary>
	/// UnityEngine's AndroidJavaClass/AndroidJavaObject resolve a Java class name here.
	/// </summary>
	public static class JavaVM
	{
		static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>
		{
			{ "com.unity3d.player.UnityPlayer", typeof(UnityPlayer) },
			{ "android.os.Build$VERSION", typeof(BuildVersion) },
			{ "java.util.Locale", typeof(Locale) },
			{ "java.util.HashMap", typeof(HashMap) },
			{ "android.content.Intent", typeof(Intent) },
			{ "android.net.Uri", typeof(AndroidUri) },
		};

		/// <summary>
		/// The C# class standing for a Java class, or null when the phone has no such class.
		/// </summary>
		public static Type FindClass(string javaClassName)
		{
			Type type;
			if (javaClassName != null && classes.TryGetValue(javaClassName, out type))
			{
				return type;
			}
			return null;
		}
	}
}
