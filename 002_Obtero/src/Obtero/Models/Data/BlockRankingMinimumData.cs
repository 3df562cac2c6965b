/*
 * Holds a block's rank and its win and lose counts from JSON, with a nullable sort order that
 * satisfies SortOrderEntity.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[System.Serializable]
	public class BlockRankingMinimumData : AbstractEntity, SortOrderEntity {
		int? _sortOrder;
		[JsonProperty("rank")]
		public long rank;
		[JsonProperty("win")]
		public int win;
		[JsonProperty("lose")]
		public int lose;

		public BlockRankingMinimumData() {
		}

		/// <summary>
		/// Stays null when the JSON omits sort_order or sends null.
		/// </summary>
		[JsonProperty("sort_order")]
		public virtual int? sortOrder {
			get { return _sortOrder; }
			set { this._sortOrder = value; }
		}
	}
}
