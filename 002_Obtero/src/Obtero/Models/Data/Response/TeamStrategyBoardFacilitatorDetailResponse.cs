namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	/// <summary>
	/// Facilitator detail; the player is null when the key is missing.
	/// </summary>
	[Serializable()]
	public class TeamStrategyBoardFacilitatorDetailResponse : AbstractEntity
	{
		#region TeamStrategyBoardFacilitatorDetailResponse_1

		[JsonProperty("facilitator_player")]
		
		public StrategyFacilitatorPlayerData facilitatorPlayer = default(StrategyFacilitatorPlayerData);
		#endregion
	}
}
