using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>A team member and the batting order and position they wish for.</summary>
	[Serializable]
	public class TeamMemberOrderWishData : AbstractEntity
	{
		[JsonProperty("player_data")]
		public PlayerNormalData playerData;

		[JsonProperty("order_wish_data")]
		public OrderWishData orderWishData;
	}
}
