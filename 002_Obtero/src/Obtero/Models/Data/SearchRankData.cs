using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {

	/// <summary>
	/// ランク検索データ
	/// </summary>
	[Serializable]
	public class SearchRankData :
		AbstractEntity,
		IdentifiableEntity
	{
		/// <summary>
		/// ID
		/// </summary>
		private int _id;
		/// <summary>
		/// Rank range used for search, from lowerRank to upperRank.
		/// </summary>
		[JsonProperty("id")]
		public virtual int id {
			get { return _id;	}
			set { _id = value;	}
		}

		/// <summary>
		/// ランク下限
		/// </summary>
		[JsonProperty("lower_rank")]
		public int lowerRank;

		/// <summary>
		/// ランク上限
		/// </summary>
		[JsonProperty("upper_rank")]
		public int upperRank;

		

		public SearchRankData() {}

	}


}
