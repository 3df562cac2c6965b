/*
 * Holds one team's ranking entry from "team_ranking" together with that team's minimal data from
 * "team", both read from JSON.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamRankingData : AbstractEntity
	{

		/// <summary>
		/// ランキング情報
		/// </summary>
		[JsonProperty("team_ranking")]
		public TeamRankingNormalData teamRanking;

		/// <summary>
		/// チーム情報
		/// </summary>
		[JsonProperty("team")]
		public TeamMinimumData team;

	}
}
