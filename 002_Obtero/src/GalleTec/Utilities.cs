using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GalleTec
{
	/// <summary>
	/// Helpers shared by the GalleTec APIs: the debug log and readers for values decoded by MiniJSON.
	/// </summary>
	public static class Utilities
	{
		/// <summary>
		/// DebugLog writes only while this is true (API.Init sets it).
		/// </summary>
		public static bool IsDebug { get; set; }

		/// <summary>
		/// The Taiwan release.
		/// </summary>
		public static readonly bool IS_TW = true;

		public static void DebugLog(object message)
		{
			if (IsDebug)
			{
				Debug.Log("[GalleTec] " + message);
			}
		}

		/// <summary>
		/// The value as a string; string.Empty for null.
		/// </summary>
		public static string LoadString(object value)
		{
			return LoadString(value, string.Empty);
		}

		public static string LoadString(object value, string defaultValue)
		{
			if (value == null)
			{
				return defaultValue;
			}
			if (value is double || value is float)
			{
				return Convert.ToDouble(value).ToString(CultureInfo.InvariantCulture);
			}
			return value.ToString();
		}

		/// <summary>
		/// The value as an int (numbers are truncated, strings parsed); 0 when it is not one.
		/// </summary>
		public static int LoadInt(object value)
		{
			return LoadInt(value, 0);
		}

		public static int LoadInt(object value, int defaultValue)
		{
			double number;
			if (TryNumber(value, out number) && number >= int.MinValue && number <= int.MaxValue)
			{
				return (int)number;
			}
			return defaultValue;
		}

		public static long LoadLong(object value, int defaultValue)
		{
			if (value is long)
			{
				return (long)value;
			}
			double number;
			if (TryNumber(value, out number) && number >= long.MinValue && number <= long.MaxValue)
			{
				return (long)number;
			}
			return defaultValue;
		}

		/// <summary>
		/// The value as a bool: a bool, a number other than 0, or "true"/"false"/a number in a string.
		/// </summary>
		public static bool LoadBool(object value, bool defaultValue)
		{
			if (value is bool)
			{
				return (bool)value;
			}
			bool parsedBool;
			if (value is string && bool.TryParse((string)value, out parsedBool))
			{
				return parsedBool;
			}
			double number;
			if (TryNumber(value, out number))
			{
				return number != 0;
			}
			return defaultValue;
		}

		/// <summary>
		/// The HTTP status code of a finished request (from its status line), or 0 when there is none.
		/// </summary>
		public static int GetResponseCode(WWW request)
		{
			Dictionary<string, string> headers = request.responseHeaders;
			string status;
			if (headers == null || !headers.TryGetValue("STATUS", out status) || string.IsNullOrEmpty(status))
			{
				return 0;
			}
			// "HTTP/1.1 200 OK"
			string[] parts = status.Split(' ');
			int code;
			if (parts.Length >= 2 && int.TryParse(parts[1], out code))
			{
				return code;
			}
			return 0;
		}

		static bool TryNumber(object value, out double number)
		{
			number = 0;
			if (value == null || value is bool)
			{
				return false;
			}
			var text = value as string;
			if (text != null)
			{
				return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
			}
			if (value is IConvertible)
			{
				try
				{
					number = Convert.ToDouble(value, CultureInfo.InvariantCulture);
					return true;
				}
				catch (FormatException)
				{
				}
				catch (InvalidCastException)
				{
				}
			}
			return false;
		}
	}
}
