/*
 * Convert-and-attach reply with the game item, the extension data and the coin count after the
 * action.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class ExtensionConvertAndAttachResponse : AbstractEntity
	{
		[JsonProperty("user_game_item")]
		public UserGameItemLargeData userGameItem;

		[JsonProperty("user_extension")]
		public UserExtensionLargeData userExtension;

		[JsonProperty("after_coin")]
		public int afterCoin;
	}
}
