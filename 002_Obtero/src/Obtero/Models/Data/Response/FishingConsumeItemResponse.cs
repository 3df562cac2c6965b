/*
 * Fishing item-use reply: the user_item data plus card_result, kept untyped as object.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class FishingConsumeItemResponse : AbstractEntity
	{
		[JsonProperty("user_item")]
		public UserItemLargeData userItem;

		[JsonProperty("card_result")]
		public object cardResult;
	}
}
