/*
 * Holds the reply for an FB bind call: an invite total, a message text and a reward flag.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class FBBindResponse : AbstractEntity {
		
		[JsonProperty("TotalInviteNum")]
		public int TotalInviteNum;
		
		[JsonProperty("Message")]
		public string message;
		
		[JsonProperty("IsReward")]
		public bool is_reward;
		
	}
}
