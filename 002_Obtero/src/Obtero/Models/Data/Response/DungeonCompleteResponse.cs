/*
 * Holds the server reply for finishing a dungeon, filled by Newtonsoft.Json from the snake_case
 * keys named in each JsonProperty attribute. Most members are public fields set straight from
 * JSON. Five values sit in private fields behind virtual properties that carry the JSON keys
 * instead. The same five properties, with the same keys, are repeated in each of the four types
 * here that declare DungeonUpdateInfoDataEntity.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class DungeonCompleteResponse : AbstractEntity, DungeonUpdateInfoDataEntity
	{
		[JsonProperty("dungeon_player")]
		public DungeonPlayerData dungeonPlayer;

		[JsonProperty("player")]
		public PlayerLargeData player;

		[JsonProperty("max_floor_num")]
		public int maxFloorNum;

		/// <summary>
		/// is_boss_floor is read through BoolConverter rather than Newtonsoft's default boolean
		/// handling, so the accepted JSON form is whatever that converter takes.
		/// </summary>
		[JsonConverter(typeof(BoolConverter))]
		[JsonProperty("is_boss_floor")]
		public bool isBossFloor;
		/// <summary>
		/// Backing fields for the teammate_count_in_dungeon and current_cheering_allies properties
		/// below; they carry no JsonProperty of their own and are set through those properties.
		/// </summary>
		private int _teammateCountInDungeon;
		private List<DungeonAllyData> _currentCheeringAllies;

		[JsonProperty("dungeon_drop_items")]
		public List<DungeonDropItemData> dungeonDropItems;

		[JsonProperty("user_gifts")]
		public List<UserGiftLargeData> userGifts;

		[JsonProperty("user_event_points")]
		public List<UserEventPointLargeData> userEventPoints;

		/// <summary>
		/// Backing field for teamEventPoints; the team_event_points key is attached to the
		/// property.
		/// </summary>
		private List<TeamEventPointLargeData> _teamEventPoints;

		[JsonProperty("event_user_ranking")]
		public EventUserRankingLargeData eventUserRanking;

		[JsonProperty("event_team_ranking")]
		public EventTeamRankingLargeData eventTeamRanking;

		[JsonProperty("dungeon_floor_ranking")]
		public EventUserRankingLargeData dungeonFloorRanking;

		[JsonProperty("additional_ability_point")]
		public int additionalAbilityPoint;

		[JsonProperty("game_item_experience")]
		public GameItemExperienceData gameItemExperience;

		[JsonProperty("updated_user_game_item")]
		public UserGameItemLargeData updatedUserGameItem;

		[JsonProperty("coin")]
		public int coin;

		[JsonProperty("dropped_user_items")]
		public List<UserItemLargeData> droppedUserItems;

		[JsonProperty("dropped_user_game_items")]
		public List<UserGameItemLargeData> droppedUserGameItems;

		[JsonProperty("user_items")]
		public List<UserItemLargeData> userItems;

		private TeamEventFeverPointDetailData _teamEventFeverPoint;

		private List<TeamEventCheerDetailData> _teamEventCheers;

		/// <summary>
		/// Read as a float from break_gauge_bp_ratio; it stays 0 when the key is absent.
		/// </summary>
		[JsonProperty("break_gauge_bp_ratio")]
		public float breakGaugeBpRatio;

		[JsonProperty("user_tutorial_phase")]
		public UserTutorialPhaseLargeData userTutorialPhase;

		/// <summary>
		/// Plain pass-through over _teammateCountInDungeon; deserialization writes through this
		/// setter, so a subclass override of it also changes what gets stored.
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
		public DungeonCompleteResponse()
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
