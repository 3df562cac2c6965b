/*
 * Holds the invited count from invited_count, which is 0 when the key is missing.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class InvitedInfoResponse : AbstractEntity {
		
		[JsonProperty("invited_count")]
		public int invitedCount;
		
	}
}
