/*
 * One entry of an equipment set, made up of the user's game item id and its priority, both read
 * from JSON.
 */
using System;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	[Serializable]
	public class UserEquipmentSetGameItemData : AbstractEntity, UserGameItemPriorityEntity
	{
		[JsonProperty("user_game_item_id")]
		public long userGameItemId;

		#region Properties(@UserGameItemPriorityEntity)

		private int _priority;

		[JsonProperty("priority")]
		public virtual int priority {
			get {
				return _priority;
			}
			set {
				_priority = value;
			}
		}

		#endregion
	}
}
