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
    public partial class PlayerTotalScoreData : AbstractEntity
    {

		/// <summary>
    /// 野手通算スコア
		/// </summary>
		[JsonProperty("batting_score")]
		[Obsolete]
		public SeasonBattingScoreDetailData battingScore;

		/// <summary>
    /// 投手通算スコア
		/// </summary>
		[JsonProperty("pitching_score")]
		[Obsolete]
		public SeasonPitchingScoreDetailData pitchingScore;
	}
}
