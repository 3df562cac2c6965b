/*
 * After a recovery item is consumed, returns one user, one player and one user item, each a single
 * object rather than a list.
 */
using System;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class LockerRecoveryItemConsumeResponse : AbstractEntity {
		
		[JsonProperty("user")]
		public UserLargeData user;
		
		[JsonProperty("player")]
		public PlayerLargeData player;
		
		[JsonProperty("user_item")]
		public UserItemLargeData userItem;
		
	}
}
