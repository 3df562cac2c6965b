/*
 * Wraps the single strategy board object returned under "team_strategy_board" after a create call.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamStrategyBoardCreateResponse : AbstractEntity
	{
		#region TeamStrategyBoardCreateResponse_1

		[JsonProperty("team_strategy_board")]
		
		public TeamStrategyBoardLargeData teamStrategyBoard = default(TeamStrategyBoardLargeData);
		#endregion
	}
}
