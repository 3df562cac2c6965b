/*
 * Extends player data with equipped item, season batting and pitching scores, last access time and
 * farm league id. Merge refreshes the inherited player fields from another record.
 * playerAvatarAnimationData is built from this object on first read and cached until replaced
 * through its setter.
 */
using UnityEngine;
using System;
using Beltelio;
using Obtero.Common;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	[Serializable]
	public class TeamPlayerMinimumData: PlayerNormalData, EquippedPlayerEntity {
		
		private EquippedItemData _equippedItem;
		[JsonProperty("equipped_item")]
		public virtual EquippedItemData equippedItem
		{
			get{ return this._equippedItem; }
			set{ this._equippedItem = value; }
		}
		
		[JsonProperty("season_batting_score")]
		public SeasonBattingScoreLargeData seasonBattingScore;

		[JsonProperty("season_pitching_score")]
		public SeasonPitchingScoreLargeData seasonPitchingScore;
		
		[JsonProperty("last_accessed_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime lastAccessedAt;
		
		[JsonProperty("farm_league_id")]
		public int? farmLeagueId;
		
		/// <summary>
		/// Only the listed inherited fields are copied. Equipped item, season scores,
		/// lastAccessedAt, farmLeagueId and any cached animation data keep their values, so
		/// animation data built before the merge is not rebuilt.
		/// </summary>
		public virtual void Merge(PlayerNormalData data) {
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
		
		private PlayerAvatarAnimationData _playerAvatarAnimationData = null;
		[JsonIgnore]
		public PlayerAvatarAnimationData playerAvatarAnimationData
		{
			get
			{
				// Built once with the Normal costume; setting null makes the next read rebuild it
				// from the current fields.
				if (this._playerAvatarAnimationData == null)
				{
					this._playerAvatarAnimationData = PlayerAvatarAnimationData.Create<TeamPlayerMinimumData>(this, PlayerAvatarAnimationData.CostumeType.Normal);
				}
				return this._playerAvatarAnimationData;
			}
			set
			{
				this._playerAvatarAnimationData = value;
			}
		}
	}

}
