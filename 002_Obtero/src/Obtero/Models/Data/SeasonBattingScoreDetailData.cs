/*
 * Season batting stats for one player with team context. It adds game, win and loss totals, team
 * rank, the nested block and the Koshien and farm flags on top of the season-level record.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {

	[Serializable]
	public class SeasonBattingScoreDetailData :
		SeasonBattingScoreLargeData
	{

		/// <summary>
		/// 試合総数
		/// </summary>
		[JsonProperty("game_total")]
		public int gameTotal;

		/// <summary>
		/// 勝利数
		/// </summary>
		[JsonProperty("win_total")]
		public int winTotal;

		/// <summary>
		/// 敗北数
		/// </summary>
		[JsonProperty("lose_total")]
		public int loseTotal;

		/// <summary>
		/// チームの順位
		/// </summary>
		[JsonProperty("team_rank")]
		public long teamRank;

		/// <summary>
		/// Nested block record; it stays null when the key is missing from the JSON.
		/// </summary>
		[JsonProperty("block")]
		public BlockNormalData block;

		/// <summary>
		/// その劇団員が甲子園に出場できるかどうか 1 or 0
		/// </summary>
		[JsonProperty("can_play_at_koshien")]
		public int canPlayAtKoshien;

		/// <summary>
		/// 出場する球団が農場チームか
		/// </summary>
		[JsonProperty("is_farm")]
		public int? isFarm;

		public SeasonBattingScoreDetailData() {}

		/// <summary>
		/// Copies all nine batting stats plus seasonId and blockId from a large record. Totals,
		/// rank, block and both flags keep their current values.
		/// </summary>
		public virtual void Merge(SeasonBattingScoreLargeData data) {
			hitTotal = data.hitTotal;
			hitSingle = data.hitSingle;
			hitDouble = data.hitDouble;
			hitTriple = data.hitTriple;
			strikeout = data.strikeout;
			homerun = data.homerun;
			ribby = data.ribby;
			battingAverage = data.battingAverage;
			appearance = data.appearance;
			seasonId = data.seasonId;
			blockId = data.blockId;
		}

	}


}
