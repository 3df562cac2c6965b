/*
 * Holds the "teams" array returned by a name search, or null when the key is missing.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamSearchTeamNameResponse : AbstractEntity
	{
		#region TeamSearchTeamNameResponse_1

		[JsonProperty("teams")]
		public List<TeamLargeData> teams = default(List<TeamLargeData>);
		#endregion
	}
}
