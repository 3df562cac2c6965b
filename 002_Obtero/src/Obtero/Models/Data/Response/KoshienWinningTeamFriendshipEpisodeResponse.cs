/*
 * Carries a single body string for the winning team's friendship episode.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class KoshienWinningTeamFriendshipEpisodeResponse : AbstractEntity {
		
		[JsonProperty("body")]
		public string body;
		
	}
}
