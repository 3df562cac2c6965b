/*
 * The status key lands in receiveStatus as an int, which is 0 when the key is absent.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class IAPReceiveResponse : AbstractEntity {
		
		[JsonProperty("status")]
		public int receiveStatus;
		
	}
}
