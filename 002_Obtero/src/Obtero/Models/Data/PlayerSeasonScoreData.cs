#pragma warning disable 0169
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using Obtero.Common;

namespace Obtero.Models.Data
{
    using Newtonsoft.Json;
    using Obtero.Models.Data;
    using Obtero.Models.Data.Response;


	#pragma warning restore 0169
	#pragma warning restore 1591

    /// <summary>
    /// プレイヤーシーズンスコアデータ一覧
    /// </summary>
    [Serializable]
    public partial class PlayerSeasonScoreData : AbstractEntity
    {

		/// <summary>
    /// 投手シーズンスコア
		/// </summary>
		[JsonProperty("pitching_scores")]
		public List<SeasonPitchingScoreDetailData> pitchingScores;

		/// <summary>
    /// 野手シーズンスコア
		/// </summary>
		[JsonProperty("batting_scores")]
		public List<SeasonBattingScoreDetailData> battingScores;
	}
}
