/*
 * Holds the reply for a completed fishing raid. Json.NET matches each snake_case key to the field
 * or property named on its JsonProperty attribute. Most values land in public fields. Five keys go
 * through virtual properties over private fields, so a subclass can change how those are read or
 * written. The class also implements FishingUpdateInfoDataEntity next to AbstractEntity.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class RaidFishingCompleteResponse : AbstractEntity, FishingUpdateInfoDataEntity
    {      
		[JsonProperty("user_fishing_raid")]
        public UserFishingRaidLargeData userFishingRaid;
		[JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;
		[JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;
		[JsonProperty("user_gifts")]
        public List<UserGiftLargeData> userGifts;
		[JsonProperty("player")]
        public PlayerLargeData player;
		[JsonProperty("additional_ability_point")]
        public int additionalAbilityPoint;
		[JsonProperty("game_item_experience")]
        public GameItemExperienceData gameItemExperience;
		[JsonProperty("updated_user_game_item")]
        public UserGameItemLargeData updatedUserGameItem;
		[JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;
		[JsonProperty("event_team_ranking")]
        public EventTeamRankingLargeData eventTeamRanking;
		[JsonProperty("event_user_daily_ranking")]
        public EventUserDailyRankingLargeData eventUserDailyRanking;
		[JsonProperty("event_team_daily_ranking")]
        public EventTeamDailyRankingLargeData eventTeamDailyRanking;
		[JsonProperty("user_fishing")]
        public UserFishingLargeData userFishing;
		[JsonProperty("destroyed_bonus_point")]
        public int? destroyedBonusPoint;
		[JsonProperty("fever_point")]
        public int feverPoint;
		[JsonProperty("user_tutorial_phase")]
        public UserTutorialPhaseLargeData userTutorialPhase;

		#region Transient
		/// <summary>
		/// Backing stores for the virtual properties below. They carry no JsonProperty of their
		/// own, so each key reaches them only through its property's setter.
		/// </summary>
		private List<FishingPlayerData> _players;
		private List<TeamEventCheerDetailData> _teamEventCheers;
		private List<UserFishingLargeData> _userFishings;
		private TeamEventFeverPointDetailData _teamEventFeverPoint;
		private List<TeamEventPointLargeData> _teamEventPoints;
		#endregion

		/// <summary>
		/// Virtual, so a subclass override replaces this getter and setter. The default stores the
		/// list and hands back the same reference.
		/// </summary>
		[JsonProperty("players")]
		public virtual List<FishingPlayerData> players {
			get { return _players; }
			set { _players = value; }
		}
		[JsonProperty("team_event_cheers")]
		public virtual List<TeamEventCheerDetailData> teamEventCheers {
			get { return _teamEventCheers; }
			set { _teamEventCheers = value; }
		}
		[JsonProperty("user_fishings")]
		public virtual List<UserFishingLargeData> userFishings {
			get { return _userFishings; }
			set { _userFishings = value; }
		}
		[JsonProperty("team_event_fever_point")]
		public virtual TeamEventFeverPointDetailData teamEventFeverPoint {
			get { return _teamEventFeverPoint; }
			set { _teamEventFeverPoint = value; }
		}
		[JsonProperty("team_event_points")]
		public virtual List<TeamEventPointLargeData> teamEventPoints {
			get { return _teamEventPoints; }
			set { _teamEventPoints = value; }
		}
    }
    
}
