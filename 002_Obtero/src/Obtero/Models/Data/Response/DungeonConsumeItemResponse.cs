using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	/// <summary>
	/// Reply to using an item inside a dungeon.
	/// </summary>
	[Serializable]
	public class DungeonConsumeItemResponse : AbstractEntity
	{
		[JsonProperty("user_item")]
		public UserItemLargeData userItem;

		/// <summary>
		/// Typed as object, so Json.NET leaves whatever shape arrives as a generic JSON value.
		/// </summary>
		[JsonProperty("card_result")]
		public object cardResult;
	}
}
