/*
 * Holds the kickout nominee list and the condition info for the vote, each from its own JSON key.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamVotingKickoutNomineeListResponse : AbstractEntity
	{
		#region TeamVotingKickoutNomineeListResponse_1

		[JsonProperty("nominees")]
		
		public List<TeamVotingKickoutNomineeData> nominees = default(List<TeamVotingKickoutNomineeData>);
		#endregion

		#region TeamVotingKickoutNomineeListResponse_2

		/// <summary>
		/// A single object, not a list, and null when the key is absent.
		/// </summary>
		[JsonProperty("condition")]
		
		public TeamVotingKickoutConditionInfoData condition = default(TeamVotingKickoutConditionInfoData);
		#endregion
	}
}
