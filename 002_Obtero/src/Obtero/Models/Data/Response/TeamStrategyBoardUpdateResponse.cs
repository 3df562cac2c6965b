/*
 * Holds the updated strategy board together with an optional hint string from the same reply.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamStrategyBoardUpdateResponse : AbstractEntity
	{
		#region TeamStrategyBoardUpdateResponse_1

		[JsonProperty("team_strategy_board")]
		
		public TeamStrategyBoardLargeData teamStrategyBoard = default(TeamStrategyBoardLargeData);
		#endregion

		#region TeamStrategyBoardUpdateResponse_2

		/// <summary>
		/// Null unless the payload includes "ng_word_hint".
		/// </summary>
		[JsonProperty("ng_word_hint")]
		
		public string ngWordHint = default(string);
		#endregion
	}
}
