/*
 * Models the player shown in a user's profile detail: PlayerNormalData plus an equipped item,
 * seven ability values, a synced league ID and the league sync ability, each a virtual property
 * over a private field, along with an obsolete ability object. Unlike
 * ProfilePlayerDetailPlayerData, it has no skills, scores, rankings or equipment list, and no
 * GetEquippedData. Merge copies the inherited PlayerNormalData fields from another instance.
 */
#pragma warning disable 0169
#pragma warning disable 1591
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
    using Newtonsoft.Json;
    using Obtero.Models.Data;
    using Obtero.Models.Data.Response;


	#pragma warning restore 0169
	#pragma warning restore 1591

    /// <summary>
    /// プロフィールユーザー詳細プレイヤーデータ
    /// </summary>
    [Serializable]
    public partial class ProfileUserDetailPlayerData : PlayerNormalData
        , EquippedPlayerEntity
        , AbilityEntity
        , LeagueSyncPlayerEntity
    {
		/// <summary>
		/// These backing fields start at null or 0 and change only through the JSON-bound
		/// properties below. A key absent from the JSON leaves its default in place.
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
		/// A missing synced_league_id reads as 0, because this is a non-nullable int.
		/// </summary>
		private int _syncedLeagueId;
		private LeagueSyncPlayerAbilityData _leagueSyncPlayerAbility;

		/// <summary>
    /// 能力
		/// </summary>
		[JsonProperty("ability")]
		[Obsolete]
		public AbilityData ability;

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
		/// Overwrites exactly the twelve fields listed and keeps the equipment, ability and league
		/// values. A null data throws when data.id is read, and a field later added to
		/// PlayerNormalData needs its own line here to be copied.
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
