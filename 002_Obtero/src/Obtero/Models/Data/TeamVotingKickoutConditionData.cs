/*
 * Holds the kickout-vote thresholds. The admin condition is nullable, and the member condition is
 * a required int.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamVotingKickoutConditionData : AbstractEntity
	{
		/// <summary>
		/// 監督者条件
		/// </summary>
		[JsonProperty("admin")]
		public int? admin;

		/// <summary>
		/// メンバーの条件
		/// </summary>
		[JsonProperty("member")]
		public int member;
	}
}
