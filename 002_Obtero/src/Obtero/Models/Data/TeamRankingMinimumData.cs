/*
 * The base JSON model for a team ranking row: a nullable sort order, a rank, wins and losses. The
 * Merge methods of TeamRankingNormalData and TeamRankingWithTotalCountData copy exactly these four
 * values.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamRankingMinimumData : AbstractEntity, SortOrderEntity
	{

		private int? _sortOrder;
		/// <summary>
		/// The property is virtual and stored in _sortOrder. It stays null when sort_order is
		/// absent or null in the JSON.
		/// </summary>
		[JsonProperty("sort_order")]
		public virtual int? sortOrder
		{
			get { return _sortOrder; }
			set { _sortOrder = value; }
		}

		/// <summary>
		/// ランク
		/// </summary>
		[JsonProperty("rank")]
		public long rank;

		/// <summary>
		/// 勝ち数
		/// </summary>
		[JsonProperty("win")]
		public int win;

		/// <summary>
		/// 負け数
		/// </summary>
		[JsonProperty("lose")]
		public int lose;

	}
}
