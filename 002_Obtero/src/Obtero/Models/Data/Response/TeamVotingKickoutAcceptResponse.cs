/*
 * Holds the nominee object under "nominee" after a kickout vote is accepted.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamVotingKickoutAcceptResponse : AbstractEntity
	{
		#region TeamVotingKickoutAcceptResponse_1

		[JsonProperty("nominee")]
		
		public TeamVotingKickoutNomineeData nominee = default(TeamVotingKickoutNomineeData);
		#endregion
	}
}
