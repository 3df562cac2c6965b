using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// 0105 愛情ランク/KEY/TRUNCATE THEN INSERT
	/// 対応テーブル名:php_obtero.cutie_love_ranks
	/// 対応Model名:Obtero.Models.LoveRankData</summary>
	[Serializable]
	public class LoveRankData : AbstractEntity
		, IdentifiableLongEntity
	{
		private long _id;
		
		/// <summary>
		/// 表示ランク
		/// </summary>
		[JsonProperty("rank")]
		public int rank;
		/// <summary>
		/// ランク名
		/// </summary>
		[JsonProperty("name")]
		public string name;
		/// <summary>
		/// 当該ランクで貯蓄できる愛情の上限
		/// </summary>
		[JsonProperty("upper_love")]
		public int upperLove;
		/// <summary>
		/// この表示ランクに達したキューティーの表示段階
		/// </summary>
		[JsonProperty("growth_type_id")]
		public int growthTypeId;
		

		/// <summary>
		/// ID
		/// </summary>
		[JsonProperty("id")]
		public virtual long id
		{
			get { return _id; }
			set { _id = value; }
		}

		/// <summary>
		/// 表示ランクの上限に達しているか？
		/// </summary>
		public bool isMax(int cutieId)
		{
			// Compares against the per-cutie maximum rank id, so the result depends on that
			// cutie's master data.
			var maxLoveRankId = Obtero.Common.MasterDataManager.GetMaxLoveRankId(cutieId);
			return id == maxLoveRankId;
		}

		/// <summary>
		/// 次の表示ランクを返す
		/// </summary>
		/// <returns>
		/// 次の表示ランク
		/// </returns>
		public LoveRankData GetNextRank() {
			// Searches by display rank plus one; returns null at the top rank or when ranks skip a
			// number.
			return Obtero.Common.MasterDataManager.cutieLoveRanks.Find((m)=>m.rank == rank + 1);
		}
	}
}
