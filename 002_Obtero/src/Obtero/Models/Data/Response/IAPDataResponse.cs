/*
 * Maps the JSON key iap, not iap_shop, onto the iapShop list of IAPShopData.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class IAPDataResponse : AbstractEntity {
		
		[JsonProperty("iap")]
		public List<IAPShopData> iapShop;
		
	}
}
