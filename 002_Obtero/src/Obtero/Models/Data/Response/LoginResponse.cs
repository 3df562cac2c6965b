/*
 * Holds a login reply with a session string and a list of incentive ids, which is null if its key
 * is missing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class LoginResponse : AbstractEntity {
		
		[JsonProperty("session")]
		public string session;
		
		[JsonProperty("incentive_ids")]
		public List<int> incentiveIds;
		
	}
}
