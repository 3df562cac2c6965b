/*
 * havingAmount defaults to 0, while free and paid are int? and stay null when not sent.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class MarketCoinInformationResponse : AbstractEntity {
		
		[JsonProperty("having_amount")]
		public int havingAmount;
		
		[JsonProperty("free")]
		public int? free;
		
		[JsonProperty("paid")]
		public int? paid;
		
	}
}
