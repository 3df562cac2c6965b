/*
 * Adds the total block count read from JSON to the minimal ranking fields.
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
	public class BlockRankingWithTotalCountData : BlockRankingMinimumData {
		[JsonProperty("total_block_count")]
		public int totalBlockCount;

		public BlockRankingWithTotalCountData() {
		}

		/// <summary>
		/// Copies the four shared ranking fields; totalBlockCount keeps its current value.
		/// </summary>
		public virtual void Merge(Obtero.Models.Data.BlockRankingMinimumData data) {
			this.sortOrder = data.sortOrder;
			this.rank = data.rank;
			this.win = data.win;
			this.lose = data.lose;
		}
	}
}
