/*
 * Returns an orderID string and an int code, which is 0 when the code key is absent.
 */
using System;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class MarketPurchaseIapGalletecResponse : AbstractEntity {
		
		[JsonProperty("orderID")]
		public string orderID;

		[JsonProperty("code")]
		public int code;
	}
}
