/*
 * Season record holding schedule points from JSON (season, league, interleague, Koshien and
 * practice camp) and per-league Koshien spot counts. Its members compare these against
 * DateTimeUtil.Now to tell which phase is running. The league runs from the real league start (the
 * day after camp when camp dates exist) up to the in-game Koshien start. The in-game Koshien start
 * is five hours after koshienStartedAt, and Koshien stays open from then until the following
 * midnight.
 */
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

using Beltelio.Util;

namespace Obtero.Models.Data {

	[Serializable]
	public class SeasonLargeData :
		SeasonMinimumData
	{
		/// <summary>
		/// Fallback for GetKoshienDesignNumber when the JSON has no design number; as a static
		/// field, a change affects every instance.
		/// </summary>
		public static int defaultKoshienDesignNumber = 0;

		/// <summary>
		/// シーズンはじまるとき =\= リーグスタート
		/// </summary>
		[JsonConverter(typeof(Data.Response.DateTimeConverter))]
		[JsonProperty("started_at")]
		public DateTime startedAt;
		
		/// <summary>
		/// リーグスタートのとき =\= シーズンスタート
		/// </summary>
		[JsonConverter(typeof(Data.Response.DateTimeConverter))]
		[JsonProperty("league_started_at")]
		public DateTime leagueStartedAt;
		
		/// <summary>
		/// 交流戦スタートのとき（nullable）
		/// </summary>
		[JsonConverter(typeof(Data.Response.DateTimeConverter))]
		[JsonProperty("interleague_start_at")]
		public DateTime? interleagueStartAt;
		
		/// <summary>
		/// 交流戦終了のときデータ
		/// </summary>
		[JsonConverter(typeof(Data.Response.DateTimeConverter))]
		[JsonProperty("interleague_end_at")]
		public DateTime? interleagueEndAt;
		
		/// <summary>
		/// 甲子園スタートの時点
		/// </summary>
		[JsonConverter(typeof(Data.Response.DateTimeConverter))]
		[JsonProperty("koshien_started_at")]
		public DateTime koshienStartedAt;
		
		/// <summary>
		/// どこまできたときが今の甲子園のラウンドか
		/// </summary>
		[JsonProperty("koshien_finished_round")]
		public int koshienFinishedRound;
		
		/// <summary>
		/// キャンプ開始時点
		/// </summary>
		[JsonConverter(typeof(Data.Response.DateTimeConverter))]
		[JsonProperty("practice_start_at")]
		public DateTime? practiceStartAt;
		
		/// <summary>
		/// キャンプ終了時点
		/// </summary>
		[JsonConverter(typeof(Data.Response.DateTimeConverter))]
		[JsonProperty("practice_end_at")]
		public DateTime? practiceEndAt;

		/// <summary>
		/// リーグごとの甲子園出場可能枠数
		/// </summary>
		[JsonProperty("spots")]
		public List<SpotData> spots;
		
		/// <summary>
		/// 今の甲子園の画像番号
		/// </summary>
		[JsonProperty("koshien_design_number")]
		public int? koshienDesignNumber;

		public SeasonLargeData() {}

		/// <summary>
		/// Copies only id and number; none of the schedule fields are touched.
		/// </summary>
		public virtual void Merge(SeasonMinimumData data) {
			id = data.id;
			number = data.number;
		}

		/// <summary>
		/// リーグが開催中かどうか
		/// </summary>
		[JsonIgnore]
		public bool isLeagueOpen {
			get {
				// Half-open window: the league is open from the real league start and closed from
				// the in-game Koshien start on.
				var now = DateTimeUtil.Now;
				//  期間内ならタイトルで打席がひらける
				return GetRealLeagueStartAt() <= now && now < inGameKoshienStartAt;
			}
		}

		/// <summary>
		/// 甲子園が開催中かどうか
		/// </summary>
		[JsonIgnore]
		public bool isKoshienOpen {
			get {
				// Open from the in-game start until midnight of that day. For example,
				// koshienStartedAt at 05:00 on the 3rd gives a start of 10:00 and a window lasting
				// to 00:00 on the 4th.
				var now = DateTimeUtil.Now;
				//  期間内ならタイトルで打席がひらける
				return (
					inGameKoshienStartAt <= now &&
					now < inGameKoshienStartAt.Date.AddDays(1)
				);
			}
		}

		/// <summary>
		/// ゲーム内で甲子園が始まる日時
		/// </summary>
		[JsonIgnore]
		public DateTime inGameKoshienStartAt {
			get {
				// isLeagueOpen and isKoshienOpen both use this shifted value rather than
				// koshienStartedAt directly.
				return koshienStartedAt.AddHours(5);
			}
		}

		/// <summary>
		/// 指定したリーグに所属している球団の甲子園出場数を返す
		/// データがない場合は出場数の固定値を返す
		/// </summary>
		public int GetKoshienTotalSpotNum(int leagueId) {
			// Looks up the spot entry for the league; Find returns the first match if leagueId
			// repeats. With no list or no match, it falls back to Const.koshienRound6EntryNum.
			if (spots != null) {
				var spot = spots.Find(m => m.leagueId == leagueId);
				if(spot != null) {
					return spot.totalNum;
				}
			}

			return Const.koshienRound6EntryNum;
		}

		public bool HasInterleague() {
			return interleagueStartAt.HasValue && interleagueEndAt.HasValue;
		}

		public bool IsInterleague() {
			DateTime now = DateTimeUtil.Now;
			// Both bounds are strict, so exactly at the start or end time this returns false.
			return HasInterleague() && interleagueStartAt.Value < now && now < interleagueEndAt.Value;
		}

		public int GetKoshienDesignNumber() {
			return (koshienDesignNumber != null ? koshienDesignNumber.Value : defaultKoshienDesignNumber);
		}

		public bool HasPractice() {
			return practiceStartAt.HasValue && practiceEndAt.HasValue;
		}

		public bool IsPractice(DateTime date) {
			// Unlike IsInterleague, both ends are inclusive, and the date is passed in rather than
			// taken from now.
			return HasPractice() && practiceStartAt.Value <= date && date <= practiceEndAt.Value;
		}

		/// <summary>
		/// リーグ戦が始まる日時を取得
		/// </summary>
		public DateTime GetRealLeagueStartAt() {
			if (HasPractice()) {
				// Returns midnight of the day after camp ends, so a camp ending 18:00 on the 10th
				// gives 00:00 on the 11th. leagueStartedAt is ignored in that case.
				return practiceEndAt.Value.AddDays(1).Date;
			}
			return leagueStartedAt;
		}
	}


}
