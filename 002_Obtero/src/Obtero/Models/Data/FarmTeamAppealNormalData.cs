using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A team's appeal for farm members, with the team and the player who wrote it.</summary>
	[Serializable]
	public class FarmTeamAppealNormalData : AbstractEntity
	{
		[JsonProperty("team_id")]
		public int teamId;

		[JsonProperty("appeal")]
		public string appeal;

		[JsonProperty("team")]
		public TeamLargeData team;

		[JsonProperty("player")]
		public AppealPlayerData player;
	}
}
