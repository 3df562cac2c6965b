/*
 * Holds a gift summary. has_gift goes through BoolConverter before it is stored as a bool, and
 * gift_amount defaults to 0 when missing.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class GiftCountResponse : AbstractEntity {

		[JsonConverter(typeof(BoolConverter)),JsonProperty("has_gift")]
		public bool hasGift;

		[JsonProperty("gift_amount")]
		public int giftAmount;
	}
}
