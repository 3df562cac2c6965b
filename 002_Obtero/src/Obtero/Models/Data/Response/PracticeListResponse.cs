/*
 * Reply model gathering areas, practices and their user and player records, team raid and band
 * data, event cheers and explanations, and one object per special practice kind. Every member is a
 * reference or nullable type, so any key the server leaves out deserializes to null rather than to
 * an empty list or zero, and readers must guard each one.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeListResponse : AbstractEntity {
        /// <summary>
        /// Areas, practices and their user or player records arrive as separate lists; this class
        /// does not join them.
        /// </summary>
        [JsonProperty("areas")]
        public List<AreaLargeData> areas;

        [JsonProperty("user_areas")]
        public List<UserAreaLargeData> userAreas;

        [JsonProperty("player_areas")]
        public List<PlayerAreaLargeData> playerAreas;

        [JsonProperty("practices")]
        public List<PracticeLargeData> practices;

        [JsonProperty("user_practices")]
        public List<UserPracticeLargeData> userPractices;

        [JsonProperty("player_practices")]
        public List<PlayerPracticeLargeData> playerPractices;

        [JsonProperty("team_multi_raids")]
        public List<TeamMultiRaidLargeData> teamMultiRaids;

        [JsonProperty("team_multi_raid_attacked_players")]
        public List<TeamMultiRaidAttackedPlayerData> teamMultiRaidAttackedPlayers;

        /// <summary>
        /// Nullable float: null means no ratio was sent, which is distinct from 0.
        /// </summary>
        [JsonProperty("team_multi_raid_combo_ratio")]
        public float? teamMultiRaidComboRatio;

        [JsonProperty("team_band")]
        public TeamBandDetailData teamBand;

        [JsonProperty("event_practice_unlock_explanations")]
        public List<EventPracticeUnlockExplanationLargeData> eventPracticeUnlockExplanations;

        [JsonProperty("team_event_cheers")]
        public List<TeamEventCheerDetailData> teamEventCheers;

        [JsonProperty("user_event_cheers")]
        public List<UserEventCheerLargeData> userEventCheers;

        /// <summary>
        /// Fishing, showdown, corps, meteor, dungeon and duel data sit in separate fields, each
        /// null unless the reply includes it.
        /// </summary>
        [JsonProperty("fishing_practice")]
        public FishingPracticeData fishingPractice;

        [JsonProperty("showdown_practice")]
        public ShowdownPracticeData showdownPractice;

        [JsonProperty("corps_practice")]
        public CorpsPracticeData corpsPractice;

        [JsonProperty("meteor_practice")]
        public MeteorPracticeData meteorPractice;

        [JsonProperty("dungeon_practice")]
        public DungeonPracticeData dungeonPractice;

        /// <summary>
        /// Player ids are stored as long, and the list keeps the order received in the JSON.
        /// </summary>
        [JsonProperty("sorted_player_ids")]
        public List<long> sortedPlayerIds;

        [JsonProperty("duel_practice")]
        public DuelPracticeInfoData duelPractice;
    }
}
