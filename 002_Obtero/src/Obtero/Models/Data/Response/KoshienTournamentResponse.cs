/*
 * Returns the tournament in one reply: the season, its koshien games, the entry teams and the name
 * of a newspaper image, kept as a string.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class KoshienTournamentResponse : AbstractEntity {
		
		[JsonProperty("season")]
		public SeasonLargeData season;
		
		[JsonProperty("koshien_games")]
		public List<KoshienGameDetailData> koshienGames;
		
		[JsonProperty("koshien_entry_teams")]
		public List<KoshienEntryTeamDetailData> koshienEntryTeams;
		
		[JsonProperty("newspaper_image_name")]
		public string newspaperImageName;
		
	}
}
