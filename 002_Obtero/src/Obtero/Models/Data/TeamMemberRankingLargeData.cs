/*
 * Holds one team member's ranking entry read from JSON: rank, score and a farm league id.
 */
using System;
using Beltelio;
using UnityEngine;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	///
	/// TeamMemberRankingデータ保持クラス
	///
	[Serializable]
	public class TeamMemberRankingLargeData: AbstractEntity {
		
		[JsonProperty("rank")]
		public long rank;

		[JsonProperty("score")]
		public int score;
		
		/// <summary>
		/// Nullable, so a missing or null value stays null instead of 0.
		/// </summary>
		[JsonProperty("farm_league_id")]
		public int? farmLeagueId;
	}
}
