/*
 * Holds a game item equip reply with user game items and players; its members and keys match
 * LockerGameItemEquipRecommendResponse.
 */
using System;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class LockerGameItemEquipResponse : AbstractEntity {
		
		[JsonProperty("user_game_items")]	
		public List<UserGameItemLargeData> userGameItems;
		
		[JsonProperty("players")]	
		public List<PlayerLargeData> players;
		
	}
}
