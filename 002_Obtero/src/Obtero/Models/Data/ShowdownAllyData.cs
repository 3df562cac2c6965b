/*
 * Adds the equipped item, the ally's showdown status and an expiry time to the base player record.
 * IsExpired compares expiredAt with DateTimeUtil.Now and treats the exact expiry instant as
 * already past.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	/// <summary>A teammate fighting the same showdown, shown until expiredAt.</summary>
	[Serializable]
	public class ShowdownAllyData : PlayerNormalData, EquippedPlayerEntity
	{
		[JsonProperty("equipped_item")]
		public virtual EquippedItemData equippedItem { get; set; }

		[JsonProperty("showdown_player_status")]
		public ShowdownPlayerStatusData showdownPlayerStatus;

		[JsonProperty("expired_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime expiredAt;

		public bool IsExpired()
		{
			return expiredAt <= DateTimeUtil.Now;
		}
	}
}
