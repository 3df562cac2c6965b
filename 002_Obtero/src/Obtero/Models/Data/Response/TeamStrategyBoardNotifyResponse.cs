/*
 * Holds the notification limits returned after a notify call, using the same keys and converter as
 * the board detail response.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamStrategyBoardNotifyResponse : AbstractEntity
	{
		#region TeamStrategyBoardNotifyResponse_1

		/// <summary>
		/// Goes through DateTimeConverter; if the key is absent, the field is DateTime.MinValue.
		/// </summary>
		[JsonProperty("next_notification_available_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime nextNotificationAvailableAt = default(DateTime);
		#endregion

		#region TeamStrategyBoardNotifyResponse_2

		[JsonProperty("max_notification_count")]
		
		public int maxNotificationCount = default(int);
		#endregion

		#region TeamStrategyBoardNotifyResponse_3

		[JsonProperty("current_notification_count")]
		
		public int currentNotificationCount = default(int);
		#endregion
	}
}
