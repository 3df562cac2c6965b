/*
 * Bundles a season ranking entry with the ranked player's data, each read as a nested JSON object.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {

	[Serializable]
	public class SeasonPlayerRankingDetailData :
		AbstractEntity
	{

		[JsonProperty("season_player_ranking")]
		public SeasonPlayerRankingLargeData seasonPlayerRanking;

		[JsonProperty("player")]
		public PlayerNormalData player;

		public SeasonPlayerRankingDetailData() {}
	}


}
