/*
 * Holds the decoded reply for entering fishing, and Newtonsoft.Json fills each member from the
 * JSON key named in its JsonProperty attribute. Its five virtual properties, each backed by a
 * private field, have the same names, keys and types as those in FishingUpdateInfoResponse. That
 * class implements the same FishingUpdateInfoDataEntity interface, so code holding the interface
 * can read either reply. needPhysical, userEventPoints and userFishingRaid are plain public fields
 * that only this reply has.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FishingEnterResponse : AbstractEntity, FishingUpdateInfoDataEntity
    {
        /// <summary>
        /// The key sits on the property below, so this private field is filled through that setter
        /// and is not matched by name itself.
        /// </summary>
        private List<FishingPlayerData> _players;

        [JsonProperty("players")]

        public virtual List<FishingPlayerData> players
        {
            get { return _players; }
            set { _players = value; }
        }

        private List<TeamEventCheerDetailData> _teamEventCheers;

        [JsonProperty("team_event_cheers")]

        public virtual List<TeamEventCheerDetailData> teamEventCheers
        {
            get { return _teamEventCheers; }
            set { _teamEventCheers = value; }
        }

        /// <summary>
        /// Stays 0 when the key is missing from the JSON, so a missing value and a sent 0 look the
        /// same.
        /// </summary>
        [JsonProperty("need_physical")]

        public Int32 needPhysical;

        private List<UserFishingLargeData> _userFishings;

        [JsonProperty("user_fishings")]

        public virtual List<UserFishingLargeData> userFishings
        {
            get { return _userFishings; }
            set { _userFishings = value; }
        }

        private TeamEventFeverPointDetailData _teamEventFeverPoint;

        [JsonProperty("team_event_fever_point")]

        public virtual TeamEventFeverPointDetailData teamEventFeverPoint
        {
            get { return _teamEventFeverPoint; }
            set { _teamEventFeverPoint = value; }
        }

        [JsonProperty("user_event_points")]

        public List<UserEventPointLargeData> userEventPoints;

        private List<TeamEventPointLargeData> _teamEventPoints;

        [JsonProperty("team_event_points")]

        public virtual List<TeamEventPointLargeData> teamEventPoints
        {
            get { return _teamEventPoints; }
            set { _teamEventPoints = value; }
        }

        /// <summary>
        /// Stays null when the key is missing.
        /// </summary>
        [JsonProperty("user_fishing_raid")]

        public UserFishingRaidLargeData userFishingRaid;
    }
}
