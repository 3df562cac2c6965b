/*
 * Maps the JSON result of a team request check onto fields through Newtonsoft's JsonProperty keys.
 * A key missing from the payload leaves its field at the default set here.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamMemberStatusForRequestResponse : AbstractEntity
	{
		#region TeamMemberStatusForRequestResponse_1

		/// <summary>
		/// Read through BoolConverter instead of Newtonsoft's default bool handling.
		/// </summary>
		[JsonProperty("is_requested")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isRequested = default(bool);
		#endregion

		#region TeamMemberStatusForRequestResponse_2

		[JsonProperty("requested_team")]
		public TeamMinimumData requestedTeam = default(TeamMinimumData);
		#endregion

		#region TeamMemberStatusForRequestResponse_3

		[JsonProperty("is_continuable")]
		[JsonConverter(typeof(BoolConverter))]
		public bool isContinuable = default(bool);
		#endregion

		#region TeamMemberStatusForRequestResponse_4

		/// <summary>
		/// Stays null when the key is absent, so callers must null-check before iterating.
		/// </summary>
		[JsonProperty("unacceptable_reason_list")]
		public List<string> unacceptableReasonList = default(List<string>);
		#endregion
	}
}
