/*
 * Reply to composing extensions: the game item and extension data, the coin count after the
 * action, and a list of players.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class ExtensionComposeResponse : AbstractEntity
	{
		[JsonProperty("user_game_item")]
		public UserGameItemLargeData userGameItem;

		[JsonProperty("user_extension")]
		public UserExtensionLargeData userExtension;

		[JsonProperty("after_coin")]
		public int afterCoin;

		[JsonProperty("players")]
		public List<PlayerLargeData> players;
	}
}
