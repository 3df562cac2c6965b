/*
 * A ranking row that also carries the total number of teams the rank is counted against.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamRankingWithTotalCountData : TeamRankingMinimumData
	{

		/// <summary>
		/// チームの合計数
		/// </summary>
		[JsonProperty("total_team_count")]
		public int totalTeamCount;

		/// <summary>
		/// Copies the four base ranking fields from data. totalTeamCount is left untouched.
		/// </summary>
		public virtual void Merge(TeamRankingMinimumData data)
		{
			sortOrder = data.sortOrder;
			rank = data.rank;
			win = data.win;
			lose = data.lose;
		}

	}
}
