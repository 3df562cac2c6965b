/*
 * Holds a single IsDone flag, which Json.NET leaves false when the key is absent.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class FBRequestUsersResponse : AbstractEntity {
		
		[JsonProperty("IsDone")]
		public bool is_done;
		
	}
}
