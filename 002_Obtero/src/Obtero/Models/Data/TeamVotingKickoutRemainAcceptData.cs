/*
 * The remaining acceptances still needed for a kickout. Either count is null when its key is
 * absent from the JSON.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamVotingKickoutRemainAcceptData : AbstractEntity
	{
		/// <summary>
		/// メンバーの条件
		/// </summary>
		[JsonProperty("member")]
		public int? member;

		/// <summary>
		/// 監督者条件
		/// </summary>
		[JsonProperty("admin")]
		public int? admin;
	}
}
