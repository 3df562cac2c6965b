/*
 * A team member in a duel game: PlayerNormalData plus batting and pitching power and two forms of
 * equipment, a list of equipped user items and an EquippedItemData slot record. Like
 * DuelGamePlayerNpcData it implements DuelGamePlayerMinimumDataEntity, and both expose
 * GetAnimation, battingPoint and pitchingPoint.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Obtero.Models.Data
{
	[Serializable]
	public class DuelGamePlayerData : PlayerNormalData, DuelGamePlayerMinimumDataEntity, EquippedPlayerEntity
	{
		/// <summary>
		/// 装備中のアイテム情報
		/// </summary>
		[JsonProperty("equipped_user_game_items")]
		public List<EquippedUserGameItemData> equippedUserGameItems;

		public DuelGamePlayerData () : base()
		{
		}

		public PlayerAvatarAnimationData GetAnimation ()
		{
			// Builds the avatar animation from this player with the normal costume.
			return PlayerAvatarAnimationData.Create (this, PlayerAvatarAnimationData.CostumeType.Normal);
		}

		private int _battingPoint;
		/// <summary>
		/// 打撃力
		/// </summary>
		[JsonProperty("batting_point")]
		public virtual int battingPoint
		{
			get
			{
				return this._battingPoint;
			}
			set
			{
				this._battingPoint = value;
			}
		}

		private int _pitchingPoint;
		/// <summary>
		/// 投球力
		/// </summary>
		[JsonProperty("pitching_point")]
		public virtual int pitchingPoint
		{
			get
			{
				return this._pitchingPoint;
			}
			set
			{
				this._pitchingPoint = value;
			}
		}

		private EquippedItemData _equippedItem;
		/// <summary>
		/// 装備中のアイテム情報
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

		/// <summary>
		/// Copies the PlayerNormalData fields listed here; battingPoint, pitchingPoint,
		/// equippedItem and equippedUserGameItems keep their current values.
		/// </summary>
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
