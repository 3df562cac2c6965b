/*
 * Holds a rank as a 64-bit integer and an optional sort order, both read from JSON.
 */
#pragma warning disable 0169
#pragma warning disable 1591
using System;

namespace Obtero.Models.Data
{
	using Newtonsoft.Json;
	using Obtero.Models.Data;
	using Obtero.Models.Data.Response;
	#pragma warning restore 0169
	#pragma warning restore 1591

	/// <summary>
	/// ランキングデータ
	/// </summary>
	[Serializable]
	public partial class RankingData : AbstractEntity
			, SortOrderEntity
	{
		/// <summary>
		/// This is nullable, so an absent or null sort_order stays null instead of defaulting to 0.
		/// </summary>
		private Nullable<int> _sortOrder;

		/// <summary>
		/// 順位
		/// </summary>
		[JsonProperty("rank")]
		public Int64 rank;

		/// <summary>
		/// 並び順
		/// </summary>
		[JsonProperty("sort_order")]
		public virtual Nullable<int> sortOrder
		{
			get { return _sortOrder; }
			set { _sortOrder = value; }
		}
	}
}
