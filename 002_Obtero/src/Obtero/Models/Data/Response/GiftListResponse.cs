/*
 * Holds the user's gifts as a list plus a has_gift flag read through BoolConverter. A missing
 * user_gifts key leaves the list null.
 */
using System;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class GiftListResponse : AbstractEntity {
		
		[JsonProperty("user_gifts")]	
		public List<UserGiftDetailData> userGifts;
		
		[JsonConverter(typeof(BoolConverter)),JsonProperty("has_gift")]
		public bool hasGift;
	}
}
