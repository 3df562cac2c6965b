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
    /// 精密打撃ボーナスデータ
    /// </summary>
    [Serializable]
    public partial class PrecisionBattingBonusRatioData : AbstractEntity
    {

		/// <summary>
    /// ホームラン
		/// </summary>
		[JsonProperty("homerun")]
		public float homerun;

		/// <summary>
    /// ヒット
		/// </summary>
		[JsonProperty("hit")]
		public float hit;

		/// <summary>
    /// 空振り
		/// </summary>
		[JsonProperty("strike")]
		public float strike;
    }
}
