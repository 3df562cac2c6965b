/*
 * Adds the equipped item and an expiry time to the base player record. IsExpired compares
 * expiredAt with DateTimeUtil.Now and treats the exact expiry instant as already past.
 */
using System;
using Newtonsoft.Json;
using Beltelio.Util;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	/// <summary>A teammate fishing at the same time, shown until expiredAt.</summary>
	[Serializable]
	public class FishingPlayerData : PlayerNormalData, EquippedPlayerEntity
	{
		[JsonProperty("equipped_item")]
		public virtual EquippedItemData equippedItem { get; set; }

		[JsonProperty("expired_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime expiredAt;

		public bool IsExpired()
		{
			return expiredAt <= DateTimeUtil.Now;
		}
	}
}
