#pragma warning disable 0169
#pragma warning disable 1591
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
    using Newtonsoft.Json;
    using Obtero.Models.Data;
    using Obtero.Models.Data.Response;


	#pragma warning restore 0169
	#pragma warning restore 1591

    /// <summary>
    /// プレイヤー通算スコア情報
    /// </summary>
    [Serializable]
    public partial class PlayerTotalScoreDetailData : AbstractEntity
    {

		/// <summary>
    /// 初記録日時
		/// </summary>
		[JsonProperty("score_first_at")]
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		public DateTime scoreFirstAt;

		/// <summary>
    /// 最新記録日時
		/// </summary>
		[JsonProperty("score_last_at")]
		[JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
		public DateTime scoreLastAt;

		/// <summary>
    /// 野手通算スコア
		/// </summary>
		[JsonProperty("batting_total_score")]
		public SeasonBattingScoreMinimumData battingTotalScore;

		/// <summary>
    /// 投手通算スコア
		/// </summary>
		[JsonProperty("pitching_total_score")]
		public SeasonPitchingScoreMinimumData pitchingTotalScore;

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
	}
}
