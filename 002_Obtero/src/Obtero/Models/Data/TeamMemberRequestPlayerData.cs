using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>The player shown for a team member request or a kickout vote.</summary>
	[Serializable]
	public class TeamMemberRequestPlayerData : PlayerNormalData, EquippedPlayerEntity
	{
		[JsonProperty("equipped_item")]
		public virtual EquippedItemData equippedItem { get; set; }
	}
}
