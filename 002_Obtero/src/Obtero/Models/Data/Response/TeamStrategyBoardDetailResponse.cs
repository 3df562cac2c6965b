/*
 * Carries a team's strategy boards along with the notification limits that apply to them. Each
 * field is bound to its snake_case JSON key, and absent keys keep the defaults set here.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamStrategyBoardDetailResponse : AbstractEntity
	{
		#region TeamStrategyBoardDetailResponse_1

		/// <summary>
		/// Nullable, so a missing or null facilitator stays null rather than becoming 0.
		/// </summary>
		[JsonProperty("team_strategy_facilitator_user_id")]
		
		public System.Nullable<long> teamStrategyFacilitatorUserId = default(System.Nullable<long>);
		#endregion

		#region TeamStrategyBoardDetailResponse_2

		[JsonProperty("team_strategy_boards")]
		
		public List<TeamStrategyBoardLargeData> teamStrategyBoards = default(List<TeamStrategyBoardLargeData>);
		#endregion

		#region TeamStrategyBoardDetailResponse_3

		/// <summary>
		/// Parsed by DateTimeConverter; if the key is absent, the field stays at DateTime.MinValue.
		/// </summary>
		[JsonProperty("next_notification_available_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime nextNotificationAvailableAt = default(DateTime);
		#endregion

		#region TeamStrategyBoardDetailResponse_4

		/// <summary>
		/// The maximum and the current notification counts arrive as separate keys and both default
		/// to 0.
		/// </summary>
		[JsonProperty("max_notification_count")]
		
		public int maxNotificationCount = default(int);
		#endregion

		#region TeamStrategyBoardDetailResponse_5

		[JsonProperty("current_notification_count")]
		
		public int currentNotificationCount = default(int);
		#endregion
	}
}
