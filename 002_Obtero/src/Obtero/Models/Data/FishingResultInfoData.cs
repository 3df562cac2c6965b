/*
 * Holds the reply to one fishing attempt, read from JSON by snake_case keys. It implements
 * FishingUpdateInfoDataEntity, so code written against that interface can read it like a plain
 * scene update. The plain fields after the virtual properties hold what only a result carries.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data
{
	/// <summary>
	/// What one fishing attempt brought: the fishing scene's update (players, cheers, catches,
	/// fever, team points) and the player's gains, items and rankings after it.
	/// </summary>
	[Serializable]
	public class FishingResultInfoData : AbstractEntity, FishingUpdateInfoDataEntity
	{
		[JsonProperty("players")]
		public virtual List<FishingPlayerData> players { get; set; }

		[JsonProperty("team_event_cheers")]
		public virtual List<TeamEventCheerDetailData> teamEventCheers { get; set; }

		[JsonProperty("user_fishings")]
		public virtual List<UserFishingLargeData> userFishings { get; set; }

		[JsonProperty("team_event_fever_point")]
		public virtual TeamEventFeverPointDetailData teamEventFeverPoint { get; set; }

		[JsonProperty("team_event_points")]
		public virtual List<TeamEventPointLargeData> teamEventPoints { get; set; }

		/// <summary>
		/// Reference fields such as player, userFishingRaid and the rankings stay null when their
		/// key is missing from the reply, so readers must check them.
		/// </summary>
		[JsonProperty("player")]
		public PlayerLargeData player;

		[JsonProperty("user_event_points")]
		public List<UserEventPointLargeData> userEventPoints;

		[JsonProperty("user_fishing_raid")]
		public UserFishingRaidLargeData userFishingRaid;

		[JsonProperty("user_items")]
		public List<UserItemLargeData> userItems;

		[JsonProperty("game_item_experience")]
		public GameItemExperienceData gameItemExperience;

		[JsonProperty("updated_user_game_item")]
		public UserGameItemLargeData updatedUserGameItem;

		[JsonProperty("user_tutorial_phase")]
		public UserTutorialPhaseLargeData userTutorialPhase;

		/// <summary>
		/// Stays 0 when the reply has no additional_ability_point, because an int cannot hold null.
		/// </summary>
		[JsonProperty("additional_ability_point")]
		public int additionalAbilityPoint;

		[JsonProperty("event_user_ranking")]
		public EventUserRankingLargeData eventUserRanking;

		[JsonProperty("event_team_ranking")]
		public EventTeamRankingLargeData eventTeamRanking;

		/// <summary>
		/// Stored exactly as sent; nothing in this class scales or clamps it.
		/// </summary>
		[JsonProperty("encount_raid_odds")]
		public float encountRaidOdds;
	}
}
