/*
 * Equipping an avatar equipment set returns user items and players, the same shape as
 * LockerAvatarItemEquipResponse.
 */
using System;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class LockerAvatarItemEquipmentSetEquipResponse : AbstractEntity {
		
		[JsonProperty("user_items")]	
		public List<UserItemLargeData> userItems;
		
		[JsonProperty("players")]	
		public List<PlayerLargeData> players;
		
	}
}
