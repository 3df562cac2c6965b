/*
 * Holds one int code, which is 0 if the code key is absent.
 */
using System;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class MarketCheckoutIapGalletecResponse : AbstractEntity {

		[JsonProperty("code")]
		public int code;
	}
}
