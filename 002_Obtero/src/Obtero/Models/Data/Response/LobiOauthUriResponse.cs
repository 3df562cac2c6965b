/*
 * Holds oauth_uri as a plain string, not as a Uri.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class LobiOauthUriResponse : AbstractEntity {
		
		[JsonProperty("oauth_uri")]
		public string oauthUri;
		
	}
}
