/*
 * Models the detailed player view of a profile by extending PlayerNormalData with upper abilities,
 * equipment, skills, season scores, rankings and league data from JSON. The seven ability values,
 * the equipped item, the synced league ID and the league sync ability are virtual properties over
 * private fields. Merge overwrites the inherited PlayerNormalData fields from another instance,
 * and GetEquippedData picks an equipped game item by a priority that starts at 1.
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
    /// プロフィールプレイヤー詳細プレイヤーデータ
    /// </summary>
    [Serializable]
    public partial class ProfilePlayerDetailPlayerData : PlayerNormalData
        , EquippedPlayerEntity
        , AbilityEntity
        , LeagueSyncPlayerEntity
    {
		/// <summary>
		/// These backing fields are reached only through the JSON-bound properties below. They hold
		/// null or 0 until deserialization or a setter fills them.
		/// </summary>
		private EquippedItemData _equippedItem;
		private int _power;
		private int _meet;
		private int _fielding;
		private int _run;
		private int _velocity;
		private int _control;
		private int _breakingBall;
		/// <summary>
		/// This is a non-nullable int, so a missing synced_league_id reads as 0, unlike the
		/// nullable leagueId field.
		/// </summary>
		private int _syncedLeagueId;
		private LeagueSyncPlayerAbilityData _leagueSyncPlayerAbility;

		/// <summary>
    /// 上昇能力
		/// </summary>
		[JsonProperty("upper_ability")]
		public PlayerUpperAbilityData upperAbility;

		/// <summary>
    /// 能力
		/// </summary>
		[JsonProperty("ability")]
		[Obsolete]
		public AbilityData ability;

		/// <summary>
    /// 装備による能力値補正値
		/// </summary>
		[JsonProperty("equipped_ability")]
		[Obsolete]
		public PlayerEquippedAbilityData equippedAbility;

		/// <summary>
    /// 装備中のアイテム
		/// </summary>
		[JsonProperty("equipped_user_game_items")]
		public List<EquippedUserGameItemData> equippedUserGameItems;

		/// <summary>
    /// プレイヤースキル一覧
		/// </summary>
		[JsonProperty("player_skills")]
		public List<PlayerSkillData> playerSkills;

		/// <summary>
    /// 野手シーズンスコア
		/// </summary>
		[JsonProperty("season_batting_score")]
		public SeasonBattingScoreLargeData seasonBattingScore;

		/// <summary>
    /// 投手シーズンスコア
		/// </summary>
		[JsonProperty("season_pitching_score")]
		public SeasonPitchingScoreLargeData seasonPitchingScore;

		/// <summary>
    /// プレイヤーランキング順位一覧
		/// </summary>
		[JsonProperty("player_rankings")]
		public List<SeasonPlayerRankingWithMaxRankData> playerRankings;

		/// <summary>
    /// XXXな選手
		/// </summary>
		[JsonProperty("evaluation_syllable")]
		public string evaluationSyllable;

		/// <summary>
    /// リーグID
		/// </summary>
		[JsonProperty("league_id")]
		public Nullable<int> leagueId;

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
		/// パワー
		/// </summary>
		[JsonProperty("power")]
		public virtual int power
		{
			get { return _power; }
			set { _power = value; }
		}

		/// <summary>
		/// ミート
		/// </summary>
		[JsonProperty("meet")]
		public virtual int meet
		{
			get { return _meet; }
			set { _meet = value; }
		}

		/// <summary>
		/// 守備
		/// </summary>
		[JsonProperty("fielding")]
		public virtual int fielding
		{
			get { return _fielding; }
			set { _fielding = value; }
		}

		/// <summary>
		/// 走力
		/// </summary>
		[JsonProperty("run")]
		public virtual int run
		{
			get { return _run; }
			set { _run = value; }
		}

		/// <summary>
		/// 球速
		/// </summary>
		[JsonProperty("velocity")]
		public virtual int velocity
		{
			get { return _velocity; }
			set { _velocity = value; }
		}

		/// <summary>
		/// 制球
		/// </summary>
		[JsonProperty("control")]
		public virtual int control
		{
			get { return _control; }
			set { _control = value; }
		}

		/// <summary>
		/// 変化球
		/// </summary>
		[JsonProperty("breaking_ball")]
		public virtual int breakingBall
		{
			get { return _breakingBall; }
			set { _breakingBall = value; }
		}

		/// <summary>
		/// 連動させているリーグ
		/// </summary>
		[JsonProperty("synced_league_id")]
		public virtual int syncedLeagueId
		{
			get { return _syncedLeagueId; }
			set { _syncedLeagueId = value; }
		}

		/// <summary>
		/// 所属リーグ連動プレイヤー能力
		/// </summary>
		[JsonProperty("league_sync_player_ability")]
		public virtual LeagueSyncPlayerAbilityData leagueSyncPlayerAbility
		{
			get { return _leagueSyncPlayerAbility; }
			set { _leagueSyncPlayerAbility = value; }
		}
		/// <summary>
		/// Copies twelve inherited fields one by one from data. Fields declared in this class, such
		/// as abilities, equipment, skills and scores, keep their current values. A field later
		/// added to PlayerNormalData is not copied unless a line is added here, and a null data
		/// throws when data.id is read.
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
		/// <summary>
		/// 装備情報取得
		/// </summary>
		public EquippedUserGameItemData GetEquippedData(int priority)
		{
			// priority counts from 1, so it maps to list index priority - 1. For example, priority
			// 1 reads equippedUserGameItems[0] and priority 3 reads index 2.
			var priorityIndex = priority - 1;
			// Returns null instead of throwing when the list is null or priority falls outside
			// 1..Count. For example, priority 0 gives index -1, and priority 4 on a three-item
			// list gives index 3, so both are rejected.
			if (equippedUserGameItems != null && (0 <= priorityIndex && priorityIndex < equippedUserGameItems.Count))
			{
				return equippedUserGameItems[priorityIndex];
			}
			else
			{
				return null;
			}
		}
	}
}
