/*
 * Returns the user items and players lists after an avatar item equip; either stays null if its
 * key is absent.
 */
using System;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class LockerAvatarItemEquipResponse : AbstractEntity {
		
		[JsonProperty("user_items")]	
		public List<UserItemLargeData> userItems;
		
		[JsonProperty("players")]	
		public List<PlayerLargeData> players;
		
	}
}
