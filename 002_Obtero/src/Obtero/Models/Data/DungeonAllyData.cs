/*
 * An ally player in a dungeon, present until expiredAt and carrying its equipped items. Unlike
 * DuelPlayerData it has no expiry check of its own; Merge overwrites the same PlayerNormalData
 * fields and keeps expiredAt and equippedItem.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DungeonAllyData : PlayerNormalData, EquippedPlayerEntity
	{
		/// <summary>
		/// 参戦終了日時
		/// </summary>
		[JsonConverter (typeof(DateTimeConverter))]
		[JsonProperty("expired_at")]
		public DateTime expiredAt;

		public DungeonAllyData () : base()
		{
		}

		private EquippedItemData _equippedItem;
		/// <summary>
		/// 装備しているアイテム
		/// </summary>
		[JsonProperty("equipped_item")]
		public virtual EquippedItemData equippedItem
		{
			get
			{
				return this._equippedItem;
			}
			set
			{
				this._equippedItem = value;
			}
		}

		public virtual void Merge (PlayerNormalData data)
		{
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
