/*
 * Reads sku_list as a list of strings, which is null, not empty, if the key is missing.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class MarketPurchaseInfoGalletecResponse : AbstractEntity {
		
		[JsonProperty("sku_list")]
		public List<string> skuList;
		
	}
}
