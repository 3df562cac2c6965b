/*
 * Holds the reply for preparing a dungeon start, filled by Newtonsoft.Json from snake_case keys.
 * It carries a token with its expiry, the floor battles, item and ally ratios, and event rankings.
 * Most values are public fields. Five are private fields exposed through virtual properties that
 * own the JSON keys, the same set as in the other DungeonUpdateInfoDataEntity types here.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class DungeonPrepareStartResponse : AbstractEntity, DungeonUpdateInfoDataEntity
	{
		[JsonProperty("token")]
		public string token;

		/// <summary>
		/// expired_at is parsed with DateTimeConverter into a non-nullable DateTime, so a missing
		/// key leaves DateTime.MinValue.
		/// </summary>
		[JsonProperty("expired_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime expiredAt;

		[JsonProperty("battle_number")]
		public int battleNumber;

		[JsonProperty("floor_battles")]
		public List<DungeonBattleData> floorBattles;
		private int _teammateCountInDungeon;
		private List<DungeonAllyData> _currentCheeringAllies;

		[JsonProperty("user_event_cheers")]
		public List<UserEventCheerLargeData> userEventCheers;

		[JsonProperty("game_item_bp_ratio")]
		public float gameItemBpRatio;

		/// <summary>
		/// Nullable item id; it stays null when bp_ratio_game_item_id is absent or null, whereas
		/// the float ratios default to 0.
		/// </summary>
		[JsonProperty("bp_ratio_game_item_id")]
		public int? bpRatioGameItemID;

		[JsonProperty("game_item_combo_ratio")]
		public float gameItemComboRatio;

		[JsonProperty("combo_ratio_game_item_id")]
		public int? comboRatioGameItemID;

		[JsonProperty("ally_player_bp_ratio")]
		public float allyPlayerBpRatio;

		[JsonProperty("break_gauge_bp_ratio")]
		public float breakGaugeBpRatio;

		/// <summary>
		/// Backing field; team_event_points is mapped on the teamEventPoints property.
		/// </summary>
		private List<TeamEventPointLargeData> _teamEventPoints;

		[JsonProperty("event_user_ranking")]
		public EventUserRankingLargeData eventUserRanking;

		[JsonProperty("event_team_ranking")]
		public EventTeamRankingLargeData eventTeamRanking;

		[JsonProperty("dungeon_floor_ranking")]
		public EventUserRankingLargeData dungeonFloorRanking;

		private TeamEventFeverPointDetailData _teamEventFeverPoint;

		private List<TeamEventCheerDetailData> _teamEventCheers;

		[JsonProperty("boss_battle_story")]
		public StoryData bossBattleStory;

		/// <summary>
		/// Getter and setter only forward to _teammateCountInDungeon; deserialization writes
		/// through the setter.
		/// </summary>
		[JsonProperty("teammate_count_in_dungeon")]
		virtual public int teammateCountInDungeon
		{
			get
			{
				return this._teammateCountInDungeon;
			}
			set
			{
				this._teammateCountInDungeon = value;
			}
		}
		public DungeonPrepareStartResponse()
		{
		}
		[JsonProperty("current_cheering_allies")]
		virtual public List<DungeonAllyData> currentCheeringAllies
		{
			get
			{
				return this._currentCheeringAllies;
			}
			set
			{
				this._currentCheeringAllies = value;
			}
		}
		[JsonProperty("team_event_points")]
		virtual public List<TeamEventPointLargeData> teamEventPoints
		{
			get
			{
				return this._teamEventPoints;
			}
			set
			{
				this._teamEventPoints = value;
			}
		}
		[JsonProperty("team_event_fever_point")]
		virtual public TeamEventFeverPointDetailData teamEventFeverPoint
		{
			get
			{
				return this._teamEventFeverPoint;
			}
			set
			{
				this._teamEventFeverPoint = value;
			}
		}
		[JsonProperty("team_event_cheers")]
		virtual public List<TeamEventCheerDetailData> teamEventCheers
		{
			get
			{
				return this._teamEventCheers;
			}
			set
			{
				this._teamEventCheers = value;
			}
		}
	}
}
