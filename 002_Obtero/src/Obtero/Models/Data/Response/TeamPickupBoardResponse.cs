/*
 * Holds the team pickup board list parsed from the "team_pickup_boards" JSON key.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamPickupBoardResponse : AbstractEntity
	{
		#region TeamPickupBoardResponse_1

		[JsonProperty("team_pickup_boards")]
		
		public List<TeamPickupBoardDetailData> teamPickupBoards = default(List<TeamPickupBoardDetailData>);
		#endregion
	}
}
