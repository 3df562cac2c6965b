/*
 * Holds a Galletec purchase reply with camel-case keys (tradeID, isFirstPay) beside gold and code;
 * isFirstPay is an int, not a bool.
 */
using System;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class MarketPurchaseGalletecResponse : AbstractEntity {
		

		[JsonProperty("tradeID")]
		public string tradeID;
		
		[JsonProperty("gold")]
		public int gold;
		
		[JsonProperty("code")]
		public int code;
		
		[JsonProperty("isFirstPay")]
		public int isFirstPay;
		
	}
}
