namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	/// <summary>
	/// Returns the facilitator as it stands after the update.
	/// </summary>
	[Serializable()]
	public class TeamStrategyBoardFacilitatorUpdateResponse : AbstractEntity
	{
		#region TeamStrategyBoardFacilitatorUpdateResponse_1

		[JsonProperty("facilitator_player")]
		
		public StrategyFacilitatorPlayerData facilitatorPlayer = default(StrategyFacilitatorPlayerData);
		#endregion
	}
}
