/*
 * Like the Appstore reply, but it holds a list of market item ids under market_item_ids instead of
 * one nullable id.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class MarketPurchaseAuResponse : AbstractEntity {
		
		[JsonProperty("gold")]
		public int gold;
		
		[JsonProperty("market_item_ids")]
		public List<int> marketItemIds;
		
		[JsonProperty("overflow_message")]
		public string overflowMessage;
		
	}
}
