/*
 * Its fields and keys match MarketPurchaseAppstoreResponse: gold, a nullable market_item_id and an
 * overflow_message string.
 */
using System;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class MarketPurchaseGoogleplayResponse : AbstractEntity {
		
		[JsonProperty("gold")]
		public int gold;
		
		[JsonProperty("market_item_id")]
		public int? marketItemId;
		
		[JsonProperty("overflow_message")]
		public string overflowMessage;
		
	}
}
