/*
 * Extends a ranking row with the number of games and the run difference, and derives draws from
 * the other counts instead of receiving them.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamRankingNormalData : TeamRankingMinimumData
	{

		/// <summary>
		/// 試合数
		/// </summary>
		[JsonProperty("game")]
		public int game;

		/// <summary>
		/// 得失点差
		/// </summary>
		[JsonProperty("run_difference")]
		public int runDifference;

		/// <summary>
		/// Copies sortOrder, rank, win and lose from data. The game and runDifference values of
		/// this object keep whatever they held before.
		/// </summary>
		public virtual void Merge(TeamRankingMinimumData data)
		{
			sortOrder = data.sortOrder;
			rank = data.rank;
			win = data.win;
			lose = data.lose;
		}

		/// <summary>
		/// Computed on every read and never serialized from a key. For example, game 10, win 6 and
		/// lose 3 give draw 1. Counts that do not add up can produce a negative result.
		/// </summary>
		public int draw { get { return (game - win - lose); } }

	}
}
