/*
 * Event detail reply filled by Newtonsoft.Json. It holds gifts and stories, point and ranking data
 * for users, cuties and teams, daily group info, team raid data, duel game info and a string
 * dictionary.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class EventDetailResponse : AbstractEntity
	{
		[JsonProperty("user_gifts")]
		public List<UserGiftDetailData> userGifts;

		[JsonProperty("opening_story")]
		public StoryData openingStory;

		[JsonProperty("user_event_points")]
		public List<UserEventPointLargeData> userEventPoints;

		[JsonProperty("user_event_cutie_point")]
		public UserEventCutiePointLargeData userEventCutiePoint;

		[JsonProperty("header_story")]
		public StoryData headerStory;

		[JsonProperty("team_event_points")]
		public List<TeamEventPointLargeData> teamEventPoints;

		/// <summary>
		/// Nullable DateTime parsed by DateTimeConverter, so a missing daily_group_end_at stays
		/// null.
		/// </summary>
		[JsonProperty("daily_group_end_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime? dailyGroupEndAt;

		[JsonProperty("last_phase")]
		public int? lastPhase;

		[JsonProperty("event_user_rankings")]
		public List<EventUserRankingLargeData> eventUserRankings;

		[JsonProperty("event_cutie_user_ranking")]
		public EventCutieUserRankingLargeData eventCutieUserRanking;

		[JsonProperty("event_team_ranking")]
		public EventTeamRankingLargeData eventTeamRanking;

		[JsonProperty("event_user_daily_ranking")]
		public EventUserDailyRankingLargeData eventUserDailyRanking;

		[JsonProperty("event_team_daily_ranking")]
		public EventTeamDailyRankingLargeData eventTeamDailyRanking;

		[JsonProperty("team_event_daily_groups")]
		public List<TeamEventDailyGroupDetailData> teamEventDailyGroups;

		[JsonProperty("team_multi_raid")]
		public TeamMultiRaidLargeData teamMultiRaid;

		[JsonProperty("attacked_players")]
		public List<TeamMultiRaidAttackedPlayerData> attackedPlayers;

		/// <summary>
		/// Nullable float; an absent combo_ratio stays null instead of 0.
		/// </summary>
		[JsonProperty("combo_ratio")]
		public float? comboRatio;

		/// <summary>
		/// String-to-string map taken from the information object.
		/// </summary>
		[JsonProperty("information")]
		public Dictionary<string, string> information;

		[JsonProperty("duel_game_info")]
		public DuelGameInfoData duelGameInfo;

		/// <summary>
		/// Read as a plain int rather than through BoolConverter like the dungeon flags, so it
		/// keeps the raw number.
		/// </summary>
		[JsonProperty("is_calc_term")]
		public int isCalcTerm;
	}
}
