using System;

using Beltelio.Util;

namespace Beltelio.Extension
{
	/// <summary>
	/// DateTime helpers used as extension methods.
	/// </summary>
	public static class DateTimeExtensions
	{
		/// <summary>
		/// The epoch seconds of a game-time (UTC+8) date, as DateTimeUtil.ToEpoch counts them.
		/// </summary>
		public static long ToEpoch(this DateTime dateTime)
		{
			return DateTimeUtil.ToEpoch(dateTime);
		}
	}
}
