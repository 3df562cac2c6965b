/*
 * Lists an enum's values and writes them as comma-separated integers; both methods return null
 * when T is not an enum.
 */
using System;
using System.Collections.Generic;

namespace Obtero.Util
{
	public class EnumUtil
	{
		public EnumUtil()
		{
		}

		/// <summary>
		/// Generic版のGetValuesです
		/// </summary>
		public static List<T> GetValueList<T>() where T : struct
		{
			Type t = typeof(T);
			if (!t.IsEnum) return null;

			// Enum.GetValues returns values ordered by unsigned magnitude, and alias names give
			// repeated values.
			var values = (T[])Enum.GetValues(t);
			return new List<T>(values);
		}

		/// <summary>
		/// EnumをList取っていることを前提に","区切りのStringに変換する
		/// 
		/// </summary>
		/// <example>
		/// EnumUtil.GenerateEnumValuesWithComma(EnumUtil.GetValueList<Enum_HogeTest>());
		/// </example>
		public static string GenerateEnumValuesWithComma<T>(List<T> list) where T : IConvertible
		{
			Type t = typeof(T);
			if (!t.IsEnum) return null;

			var sb = new System.Text.StringBuilder();
			for (var i = 0; i < list.Count; i++)
			{
				// Each value is written as its Int32 number. Example: [A=0, B=2, C=5] -> "0,2,5";
				// an empty list gives an empty string.
				var v = list[i].ToInt32(null);
				sb.Append(v);
				if (list.Count - 1 != i) sb.Append(",");
			}

			return sb.ToString();
		}
	}
}
