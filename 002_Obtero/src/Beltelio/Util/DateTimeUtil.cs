/*
 * Converts between Unix epoch seconds and a game clock kept as wall time in UTC+8, and formats
 * those times for display. SetStandardTime records how far the server's clock runs from the
 * device's. Now adds that offset to UtcNow plus eight hours, so every method that reads Now, such
 * as the gap strings and remaining-time helpers, follows the server's clock. FromEpoch and ToEpoch
 * add and remove the same eight hours, so they invert each other to the whole second. The shared
 * offset is zero from the static constructor until SetStandardTime is called.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace Beltelio.Util
{
	/// <summary>
	/// DateTime関連のユーティリティ関数群
	/// </summary>
	public static class DateTimeUtil
	{
		/// <summary>
		/// Unix epoch origin; FromEpoch and ToEpoch measure seconds from it.
		/// </summary>
		private static DateTime _epochDateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		/// <summary>
		/// Zero ticks, the same value DateTime.MinValue holds; Null hands it out to mark an absent
		/// date.
		/// </summary>
		private static DateTime _nullDateTime = new DateTime(0, DateTimeKind.Unspecified);
		/// <summary>
		/// Fixed eight-hour shift from UTC to the game's wall time, applied in Now, FromEpoch,
		/// ToEpoch and SetStandardTime alike.
		/// </summary>
		private static TimeSpan _diffToUtc = new TimeSpan(8, 0, 0);

		static DateTimeUtil()
		{
			// There is no correction until the server time is known, so Now starts as the device's
			// UTC time plus eight hours.
			diffToStatndard = new TimeSpan(0L);
			// Only ParseToString formats with this culture; the other formatters use the current
			// thread culture.
			cultureInfo = new CultureInfo("zh-TW");
		}

        /// <summary>
        /// 日付表示に使う文化設定（zh-TW）
        /// </summary>
        public static CultureInfo cultureInfo { get; private set; }

        /// <summary>
        /// ゲームマスタ上の時間とクライアント実時間との補正
        /// </summary>
        public static TimeSpan diffToStatndard { get; private set; }
        /// <summary>
        /// ゲームマスタ上の時間補正。
        /// </summary>
        /// <param name="epoch">エポックタイプの時刻</param>
        public static void SetStandardTime(long epoch)
        {
            // The epoch is first turned into UTC+8 wall time so the overload below compares like
            // with like.
            SetStandardTime(FromEpoch(epoch));
        }
        /// <summary>
        /// ゲームマスタ上の時間補正。
        /// </summary>
        /// <param name="dt">UTC+8の時刻。</param>
        public static void SetStandardTime(DateTime dt)
        {
            // The offset is server time minus device time, both taken as UTC+8. Example: the
            // server reports 12:00:05 while UtcNow is 04:00:00; 12:00:05 - 04:00:00 - 8 h = +5 s,
            // so Now runs five seconds ahead of the device from then on.
            diffToStatndard = dt - DateTime.UtcNow - _diffToUtc;
        }

		/// <summary>
		/// 現在日時
		/// </summary>
		public static DateTime Now
		{
			get
			{
				// Milliseconds are dropped so values compare and print in one-second steps; the
				// result has Unspecified kind because DropMilliseconds builds a new DateTime
				// without one.
				return DropMilliseconds(DateTime.UtcNow + _diffToUtc + diffToStatndard);
			}
		}

		/// <summary>
		/// null DateTime（日時情報が入っていないのを表すために使用される）
		/// </summary>
		public static DateTime Null
		{
			get
			{
				return _nullDateTime;
			}
		}

		/// <summary>
		/// 懐かしい感じのフォーマットに変換する
		/// </summary>
		/// <param name="dateTime">変換するDateTime</param>
		/// <returns>懐かしい感じのフォーマットのString</returns>
		public static String ParseToGapString(DateTime dateTime)
		{
			// A future dateTime gives a negative span, which falls through to "今" below.
			TimeSpan Span = DateTimeUtil.Now - dateTime;

            return ParseToGapString(Span);
        }
        /// <summary>
        /// 懐かしい感じのフォーマットに変換する
        /// </summary>
        /// <param name="timespan">変換するTimeSpan</param>
        /// <returns>懐かしい感じのフォーマットのString</returns>
        public static String ParseToGapString(TimeSpan timespan)
        {
            String ToResult;

            // Branches run from the largest unit down and the first match wins; months and years
            // use average lengths of 30.4375 and 365.25 days and truncate. Example: 400 days ->
            // 400 / 365.25 = 1.09 -> "1年前"; 45 days -> 45 / 30.4375 = 1.48 -> "1個月前"; exactly 30
            // days fails TotalDays > 30 and yields "30日前".
            if (timespan.TotalDays > 365)
            {
                ToResult = ((Int32)(timespan.TotalDays / 365.25)).ToString() + "年前";
            }
            else if (timespan.TotalDays > 30)
            {
                ToResult = ((Int32)(timespan.TotalDays / 30.4375)).ToString() + "個月前";
            }
            else if (timespan.Days > 0)
            {
                ToResult = timespan.Days.ToString() + "日前";
            }
            else if (timespan.Hours > 0)
            {
                ToResult = timespan.Hours.ToString() + "時間前";
            }
            else if (timespan.Minutes >= 5)
            {
                // Minutes is the whole-minute component, so 7 min 59 s gives "7分前".
                ToResult = timespan.Minutes.ToString() + "分前";
            }
            else if (timespan.Minutes >= 1)
            {
                // One to four minutes collapse to this fixed word instead of a count.
                ToResult = "剛才";
            }
            else
            {
                // Spans under one minute, and all negative spans, end here.
                ToResult = "今";
            }

            return ToResult;
        }

        /// <summary>
        /// こういう感じのフォーマットを返します。（M月d日(ddd)）
        /// </summary>
        /// <param name="dateTime">変換するDateTime</param>
        /// <returns>こういう感じのフォーマットのString</returns>
        public static String ParseToString(DateTime dateTime)
        {
            // The ddd part is the abbreviated weekday name from the zh-TW culture; 月 and 日 are
            // copied as literal characters.
            return dateTime.ToString("M月d日(ddd)", cultureInfo);
        }
        /// <summary>
        /// こういう感じのフォーマットを返します。（M月d日）
        /// </summary>
        /// <param name="dateTime">変換するDateTime</param>
        /// <returns>こういう感じのフォーマットのString</returns>
        public static String ParseToStringDate(DateTime dateTime)
        {
            return dateTime.ToString("M月d日");
        }
        /// <summary>
        /// こういう感じのフォーマットを返します。（M月d日 H:mm）
        /// </summary>
        /// <param name="dateTime">変換するDateTime</param>
        /// <returns>こういう感じのフォーマットのString</returns>
        public static String ParseToStringDateLarge(DateTime dateTime)
        {
            // The ':' is the culture's time separator rather than a fixed colon, and H is an
            // unpadded 24-hour hour.
            return dateTime.ToString("M月d日 H:mm");
        }

		/// <summary>
		/// 残り時間の文字列に変換する。
        /// "{N}日"、"{N}時間"、"{N}分"、"{N}秒"の形で、一番大きい桁のみ指定して返す。
		/// </summary>
		/// <param name="dateTime">変換するDateTime</param>
		/// <returns>{N}{単位}の形式の文字列</returns>
		public static String RemainingTime(DateTime dateTime)
		{
			return RemainingTimeNumber(dateTime) + RemainingTimeUnit(dateTime);
		}
		public static String RemainingTimeNumber(DateTime dateTime)
		{
			// Only the largest non-zero component is shown, truncated: 1 day 5 h -> "1", 59 min 30
			// s -> "59". RemainingTimeUnit picks the matching unit by the same tests.
			TimeSpan Timespan = dateTime - Now;
			string ReturnString = string.Empty;
			if (Timespan.Days > 0)
			{
				ReturnString = Timespan.Days.ToString();
			}
			else if (Timespan.Hours > 0)
			{
				ReturnString = Timespan.Hours.ToString();
			}
			else if (Timespan.Minutes > 0)
			{
				ReturnString = Timespan.Minutes.ToString();
			}
			else if (Timespan.Seconds > 0)
			{
				ReturnString = Timespan.Seconds.ToString();
			}
			else
			{
				// Reached when the target time is now or already past.
				ReturnString = "0";
			}
			return ReturnString;
		}
		public static string RemainingTimeUnit(DateTime dateTime)
		{
			// The tests must stay in the same order as in RemainingTimeNumber so the number and
			// unit agree.
			TimeSpan Timespan = dateTime - Now;
			if (Timespan.Days > 0)
			{
				return "日";
			}
			else if (Timespan.Hours > 0)
			{
				return "時間";
			}
			else if (Timespan.Minutes > 0)
			{
				return "分";
			}
			else if (Timespan.Seconds > 0)
			{
				return "秒";
			}
			else
			{
				return "0秒";
			}
		}

		/// <summary>
		/// DateTimeオブジェクトをEPOCH値（unix時間）に変換する。
		/// </summary>
		/// <param name="dateTime">変換するDateTime</param>
		/// <returns>epoch</returns>
		public static long ToEpoch(DateTime dateTime)
		{
			try
			{
				// This undoes FromEpoch: it removes the eight-hour shift before measuring from the
				// epoch, and the cast truncates fractional seconds toward zero. Example:
				// 1970-01-01 09:00 is 1 h after the epoch, giving 3600. Subtracting eight hours
				// from a value within eight hours of DateTime.MinValue throws, and the catch below
				// handles that.
				TimeSpan TimeSpan = dateTime - _diffToUtc - _epochDateTime;
				return (long)TimeSpan.TotalSeconds;
			}
			catch (ArgumentOutOfRangeException)
			{
				Debug.LogError("failed to make [" + dateTime.ToString() + "] to epoch.");
				// Returns a fixed epoch value instead of passing the error on.
				return 1410447600; // 2014-Sep-12, hard coded.
			}
		}

		/// <summary>
		/// DateTimeオブジェクトが、nullDateTimeと一致するか確認
		/// </summary>
		/// <param name="test">確認するDateTime</param>
		/// <returns>比較結果</returns>
		public static bool IsNullDate(DateTime test)
		{
			// DateTime.Equals compares ticks only, so any zero-tick value matches whatever its
			// Kind.
			return test.Equals(_nullDateTime) ? true : false;
		}

        /// <summary>
        /// EPOCH値をDateTimeオブジェクトに変換する
        /// 
        /// 1970年1月1日0時0分0秒(UTC) + epoch time = DateTime
        /// Epoch time: UNIX時間。時間単位は秒
        /// </summary>
        /// <param name="epochtime">epocktime</param>
        /// <returns>dateTime</returns>
        public static DateTime FromEpoch(long epochtime)
        {
            // Example: 3600 -> 1970-01-01 01:00 UTC + 8 h = 09:00.
            DateTime dateTime = _epochDateTime.AddSeconds(epochtime) + _diffToUtc;
            return dateTime;
        }

        /// <summary>
        /// 時・分・秒以外（ミリ秒）を切り捨てる。
        /// </summary>
        /// <param name="dateTime">DateTime</param>
        /// <returns>切り捨て後DateTime</returns>
        public static DateTime DropMilliseconds(DateTime dateTime)
        {
            // Rebuilding from the parts down to seconds drops sub-second ticks and resets Kind to
            // Unspecified.
            return new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
        }
    }
}
