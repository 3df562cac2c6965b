/*
 * Holds the "teams" JSON array as TeamLargeData entries, or null if the key is absent.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamRecommendResponse : AbstractEntity
	{
		#region TeamRecommendResponse_1

		[JsonProperty("teams")]
		
		public List<TeamLargeData> teams = default(List<TeamLargeData>);
		#endregion
	}
}
