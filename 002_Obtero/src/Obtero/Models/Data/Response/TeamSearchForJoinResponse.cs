/*
 * Holds the "teams" JSON array from a join search, or null when the key is missing.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamSearchForJoinResponse : AbstractEntity
	{
		#region TeamSearchForJoinResponse_1

		[JsonProperty("teams")]
		
		public List<TeamLargeData> teams = default(List<TeamLargeData>);
		#endregion
	}
}
