/*
 * Groups the early and normal kickout-vote conditions, each one a TeamVotingKickoutConditionData
 * read from its own JSON key.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamVotingKickoutConditionInfoData : AbstractEntity
	{
		/// <summary>
		/// 全ユーザの早い方条件
		/// </summary>
		[JsonProperty("early")]
		public TeamVotingKickoutConditionData early;

		/// <summary>
		/// 全ユーザの通常条件
		/// </summary>
		[JsonProperty("normal")]
		public TeamVotingKickoutConditionData normal;
	}
}
