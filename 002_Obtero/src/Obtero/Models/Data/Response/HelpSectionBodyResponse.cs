/*
 * Carries a help section's body as one string, which is null if the key is absent.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class HelpSectionBodyResponse : AbstractEntity {
		
		[JsonProperty("body")]
		public string body;
		
	}
}
