using System;
using System.Globalization;
using UnityEngine;

namespace Beltelio.Util
{
	public static class ColorUtil
	{
		/// <summary>
		/// "RRGGBB" (or "RRGGBBAA"; a leading '#' is allowed) to a colour; alpha is 1 when not
		/// given. Anything else is logged and gives white.
		/// </summary>
		public static Color HexToColor(string hex)
		{
			string h = hex == null ? string.Empty : hex.TrimStart('#');
			uint value;
			if ((h.Length != 6 && h.Length != 8) || !uint.TryParse(h, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
			{
				Debug.LogError("invalid color code: " + hex);
				return Color.white;
			}
			if (h.Length == 6)
			{
				value = (value << 8) | 0xFF;
			}
			return RGBAToColor((int)((value >> 24) & 0xFF), (int)((value >> 16) & 0xFF), (int)((value >> 8) & 0xFF), (int)(value & 0xFF));
		}

		/// <summary>
		/// Channels from 0 to 255 to a colour.
		/// </summary>
		public static Color RGBAToColor(int r, int g, int b, int a)
		{
			return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
		}
	}
}
