/*
 * Decoded fishing update info, made only of five virtual properties that each wrap a private
 * field. It implements FishingUpdateInfoDataEntity, as FishingEnterResponse does with members of
 * the same names and keys, so both replies can be handled through that interface. Unlike the enter
 * reply, it has no needPhysical, userEventPoints or userFishingRaid.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FishingUpdateInfoResponse : AbstractEntity, FishingUpdateInfoDataEntity
    {
        /// <summary>
        /// Filled only through the players setter, because this private field has no key of its own
        /// and Newtonsoft.Json does not map it directly.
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

        private List<TeamEventPointLargeData> _teamEventPoints;

        [JsonProperty("team_event_points")]

        public virtual List<TeamEventPointLargeData> teamEventPoints
        {
            get { return _teamEventPoints; }
            set { _teamEventPoints = value; }
        }
    }
}
