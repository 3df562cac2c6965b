/*
 * Player data for an ally, with an equipped item and an expiry time.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[System.Serializable]
	public class CorpsAllyData : PlayerNormalData, EquippedPlayerEntity {
		EquippedItemData _equippedItem;
		[JsonProperty("expired_at"), JsonConverter (typeof (DateTimeConverter))]
		public System.DateTime expiredAt;

		public CorpsAllyData() {
		}

		/// <summary>
		/// The ally counts as expired only once DateTimeUtil.Now is strictly later than expiredAt;
		/// at exactly expiredAt it is still valid.
		/// </summary>
		public bool IsExpired() {
			return expiredAt < Beltelio.Util.DateTimeUtil.Now;
		}

		[JsonProperty("equipped_item")]
		public virtual EquippedItemData equippedItem {
			get { return _equippedItem; }
			set { this._equippedItem = value; }
		}

		/// <summary>
		/// Copies the PlayerNormalData fields but leaves expiredAt and equippedItem unchanged.
		/// </summary>
		public virtual void Merge(Obtero.Models.Data.PlayerNormalData data) {
			this.id = data.id;
			this.weatherAttribute = data.weatherAttribute;
			this.userId = data.userId;
			this.avatarId = data.avatarId;
			this.syllable = data.syllable;
			this.name = data.name;
			this.maxStamina = data.maxStamina;
			this.stamina = data.stamina;
			this.maxScale = data.maxScale;
			this.rank = data.rank;
			this.positionType = data.positionType;
			this.growthLockLeagueId = data.growthLockLeagueId;
		}
	}
}
