/*
 * Extends the minimal ranking with games played and run difference, and derives draws from them.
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
	public class BlockRankingNormalData : BlockRankingMinimumData {
		[JsonProperty("game")]
		public int game;
		[JsonProperty("run_difference")]
		public int runDifference;

		public  BlockRankingNormalData() {
		}

		/// <summary>
		/// Games that were neither won nor lost count as draws: game 10, win 6 and lose 3 give draw
		/// 1.
		/// </summary>
		public int draw {
			get { return this.game - this.win - this.lose; }
		}

		public virtual void Merge(Obtero.Models.Data.BlockRankingMinimumData data) {
			this.sortOrder = data.sortOrder;
			this.rank = data.rank;
			this.win = data.win;
			this.lose = data.lose;
		}
	}
}
