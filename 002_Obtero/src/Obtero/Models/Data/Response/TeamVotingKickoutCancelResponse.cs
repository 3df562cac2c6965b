/*
 * Holds the nominee object under "nominee" after a kickout vote is cancelled.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamVotingKickoutCancelResponse : AbstractEntity
	{
		#region TeamVotingKickoutCancelResponse_1

		[JsonProperty("nominee")]
		
		public TeamVotingKickoutNomineeData nominee = default(TeamVotingKickoutNomineeData);
		#endregion
	}
}
