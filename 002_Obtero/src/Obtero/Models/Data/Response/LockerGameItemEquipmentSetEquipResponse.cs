/*
 * Holds the reply to equipping a game item equipment set: the user game items and players lists,
 * each null when its key is absent.
 */
using System;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class LockerGameItemEquipmentSetEquipResponse : AbstractEntity {
		
		[JsonProperty("user_game_items")]	
		public List<UserGameItemLargeData> userGameItems;
		
		[JsonProperty("players")]	
		public List<PlayerLargeData> players;
		
	}
}
