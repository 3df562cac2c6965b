using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Season score with rate values that arrive as strings and are shown as sent. blockRank is
	/// nullable, so a missing rank stays null, not 0.
	/// </summary>
	[Serializable]
	public class TeamSeasonScoreDetailData : TeamSeasonScoreLargeData
	{

		/// <summary>
		/// リーグ区分が各種順位の対象かどうか
		/// </summary>
		[JsonConverter( typeof( Models.Data.Response.BoolConverter ) )]
		[JsonProperty("is_interleague")]
		public bool isInterleague;

		/// <summary>
		/// ブロックランク
		/// </summary>
		[JsonProperty("block_rank")]
		public int? blockRank;

		/// <summary>
		/// 甲子園集計用ランク
		/// </summary>
		[JsonProperty("koshien_rank")]
		public string koshienRank;

		/// <summary>
		/// 打率
		/// </summary>
		[JsonProperty("batting_average")]
		public string battingAverage;

		/// <summary>
		/// 防御率
		/// </summary>
		[JsonProperty("earned_run_average")]
		public string earnedRunAverage;

		/// <summary>
		/// 勝率
		/// </summary>
		[JsonProperty("win_average")]
		public string winAverage;

		/// <summary>
		/// Copies every TeamSeasonScoreLargeData field; the detail fields keep their values.
		/// </summary>
		public virtual void Merge(TeamSeasonScoreLargeData data)
		{
			seasonId = data.seasonId;
			earnedRun = data.earnedRun;
			run = data.run;
			game = data.game;
			rank = data.rank;
			win = data.win;
			lose = data.lose;
			canPlayAtKoshien = data.canPlayAtKoshien;
		}
	}
}
