/*
 * Models the compact player view of a profile by extending PlayerNormalData with valid abilities,
 * the team's season score, the team name and ID, skills, the equipped item and a list of enabled
 * skill IDs. The equipped item and enabled skill list are virtual properties over private fields,
 * while the rest are public fields filled straight from JSON. Merge copies the inherited
 * PlayerNormalData fields in from another instance.
 */
#pragma warning disable 0169
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using Obtero.Common;

namespace Obtero.Models.Data
{
    using Newtonsoft.Json;
    using Obtero.Models.Data;
    using Obtero.Models.Data.Response;


	#pragma warning restore 0169
	#pragma warning restore 1591

    /// <summary>
    /// プロフィールプレイヤー簡易データ
    /// </summary>
    [Serializable]
    public partial class ProfilePlayerSimpleData : PlayerNormalData
        , EquippedPlayerEntity
        , EnabledSkillPlayerEntity
    {
		private EquippedItemData _equippedItem;
		/// <summary>
		/// Stays null, not empty, when the JSON has no enabled_skill key, so readers must check for
		/// null before iterating.
		/// </summary>
		private List<int> _enabledSkill;

		/// <summary>
    /// 有効化された能力値
		/// </summary>
		[JsonProperty("valid_ability")]
		public GameValidPlayerAbilityData validAbility;

		/// <summary>
    /// チームシーズンスコア
		/// </summary>
		[JsonProperty("team_season_score")]
		public TeamSeasonScoreLargeData teamSeasonScore;

		/// <summary>
    /// チーム名
		/// </summary>
		[JsonProperty("team_name")]
		public string teamName;

		/// <summary>
    /// プレイヤースキル一覧
		/// </summary>
		[JsonProperty("player_skills")]
		public List<PlayerSkillData> playerSkills;

		/// <summary>
    /// チームID
		/// </summary>
		[JsonProperty("team_id")]
		public int teamId;

		/// <summary>
		/// 装備品
		/// </summary>
		[JsonProperty("equipped_item")]
		public virtual EquippedItemData equippedItem
		{
			get { return _equippedItem; }
			set { _equippedItem = value; }
		}

		/// <summary>
		/// 有効化スキルID一覧
		/// </summary>
		[JsonProperty("enabled_skill")]
		public virtual List<int> enabledSkill
		{
			get { return _enabledSkill; }
			set { _enabledSkill = value; }
		}
		/// <summary>
		/// Copies the same twelve inherited fields as the other profile types' Merge, and this
		/// class's own fields are left untouched. A null data throws on the first read.
		/// </summary>
		public virtual void Merge(PlayerNormalData data)
		{
			id = data.id;
			weatherAttribute = data.weatherAttribute;
			userId = data.userId;
			avatarId = data.avatarId;
			syllable = data.syllable;
			name = data.name;
			maxStamina = data.maxStamina;
			stamina = data.stamina;
			maxScale = data.maxScale;
			rank = data.rank;
			positionType = data.positionType;
			growthLockLeagueId = data.growthLockLeagueId;
		}
    }
}
