// Stand-in for the small phone plugins (a device that can't be had here): advertising id, clipboard, keyboard, URL scheme, installed apps and sharing, answered from the phone stand-in.
using System;
using AndroidDevice;
using UnityEngine;

public static class AdvertisingIdPlugin
{
	/// <summary>The phone has no advertising id: answers (empty, not enabled) on a later frame.</summary>
	public static void GetAdvertisingIdInfo(Action<string, bool> callback)
	{
		if (callback != null)
		{
			Phone.Later(() => callback(string.Empty, false));
		}
	}
}

public static class UniPasteBoard
{
	public static void setClipBoardString(string text)
	{
		Phone.Clipboard = text ?? string.Empty;
	}
}

public static class KeyboardReturnKeyHacker
{
	/// <summary>Whether the keyboard's return key closes it instead of starting a new line.</summary>
	public static bool returnKeyDone { get; set; }
}

public static class UrlSchemeReader
{
	/// <summary>The URL the app was opened with (set on the phone), read once; null when none.</summary>
	public static string ReadUrlScheme()
	{
		string url = Phone.LaunchUrl;
		Phone.LaunchUrl = null;
		return url;
	}
}

public static class UrlOpenHelper
{
	/// <summary>Only web URLs open: the phone has a browser and no other app.</summary>
	public static bool applicationCanOpenUrl(string url)
	{
		return url != null && (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase));
	}
}

public static class AndroidFunctionWrapper
{
	public static bool applicationInstalled(string packageName)
	{
		return Phone.IsInstalled(packageName);
	}
}

public static class AndroidSocialShare
{
	public static void ShareUrlOnFacebook(string url)
	{
		Debug.Log("[device] share to Facebook: " + url);
	}
}
