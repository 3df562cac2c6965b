/*
 * Decoded reply that gathers many separate pieces of state into one object. Each is a public field
 * filled by Newtonsoft.Json from its JsonProperty key, and no member is virtual. The gift member
 * reuses another reply type, GiftCountResponse, as a nested object.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FooterInfoResponse : AbstractEntity
    {
        [JsonProperty("next_game")]

        public GameMinimumData nextGame;

        [JsonProperty("team_band")]

        public TeamBandDetailData teamBand;

        [JsonProperty("team_event_cheers")]

        public List<TeamEventCheerDetailData> teamEventCheers;

        [JsonProperty("gift")]

        public GiftCountResponse gift;

        [JsonProperty("news_info")]

        public NewsInfoData newsInfo;

        [JsonProperty("mail_info")]

        public MailInfoData mailInfo;

        [JsonProperty("schedule_status")]

        public GameData.ScheduleStatus scheduleStatus;

        /// <summary>
        /// Decoded by BoolConverter, unlike hasOfferLeague below, which stays an integer.
        /// </summary>
        [JsonProperty("is_exist_unread_collection_wishlist")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]

        public Boolean isExistUnreadCollectionWishlist;

        [JsonProperty("player_stamina")]

        public Int32 playerStamina;

        [JsonProperty("team_multi_raid")]

        public TeamMultiRaidLargeData teamMultiRaid;

        [JsonProperty("team_event_fever_point")]

        public TeamEventFeverPointDetailData teamEventFeverPoint;

        [JsonProperty("user_mission_progresses")]

        public List<UserMissionProgressLargeData> userMissionProgresses;

        /// <summary>
        /// Nullable, so a missing or null key gives null, which can be told apart from a sent 0,
        /// and it is not passed through BoolConverter.
        /// </summary>
        [JsonProperty("has_offer_league")]

        public Int32? hasOfferLeague;
    }
}
