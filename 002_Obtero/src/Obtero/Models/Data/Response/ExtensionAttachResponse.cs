/*
 * Reply to attaching an extension: the game item and extension data, the tutorial phase, the coin
 * count after the action, and a list of players.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class ExtensionAttachResponse : AbstractEntity
	{
		[JsonProperty("user_game_item")]
		public UserGameItemLargeData userGameItem;

		[JsonProperty("user_extension")]
		public UserExtensionLargeData userExtension;

		[JsonProperty("user_tutorial_phase")]
		public UserTutorialPhaseLargeData userTutorialPhase;

		[JsonProperty("after_coin")]
		public int afterCoin;

		[JsonProperty("players")]
		public List<PlayerLargeData> players;
	}
}
