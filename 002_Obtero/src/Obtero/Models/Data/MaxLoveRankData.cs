using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 最大愛情ランク/KEY/TRUNCATE THEN INSERT
	/// 対応Model名:Obtero.Models.MaxLoveRankData</summary>
	[Serializable]
	public class MaxLoveRankData : AbstractEntity
	{
		/// <summary>
		/// キューティーID
		/// </summary>
		[JsonProperty("cutie_id")]
		public int cutieId;
		/// <summary>
		/// 当該キューティーの最大愛情ランクID
		/// </summary>
		[JsonProperty("max_love_rank_id")]
		public int maxLoveRankId;
	}
}
