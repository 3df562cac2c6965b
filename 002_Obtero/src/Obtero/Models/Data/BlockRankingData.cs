/*
 * Pairs a block's ranking figures with the block itself, read as two nested objects under
 * block_ranking and block.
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
	public class BlockRankingData : AbstractEntity {
		[JsonProperty("block_ranking")]
		public Obtero.Models.Data.BlockRankingNormalData blockRanking;
		[JsonProperty("block")]
		public Obtero.Models.Data.BlockMinimumData block;

		public BlockRankingData() {
		}
	}
}
