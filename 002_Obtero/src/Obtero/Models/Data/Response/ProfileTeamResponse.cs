/*
 * Team profile reply: team data, a membership request status, the season ranking, players with
 * yell stamina recovery data, a background image number and a questionnaire value.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using Obtero.Service;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class ProfileTeamResponse : AbstractEntity {
        [JsonProperty("team")]
        public TeamLargeData team;

        /// <summary>
        /// Typed as the enum nested in ProfileService; Json.NET reads an enum from either a number
        /// or its member name.
        /// </summary>
        [JsonProperty("team_member_request_status")]
        public ProfileService.TeamMemberRequestStatus teamMemberRequestStatus;

        [JsonProperty("season_team_ranking")]
        public TeamRankingMinimumData seasonTeamRanking;

        [JsonProperty("players")]
        public List<TeamPlayerWithYellStaminaRecoveryData> players;

        [JsonProperty("background_image_number")]
        public int backgroundImageNumber;

        /// <summary>
        /// Nullable int rather than bool, so null, 0 and other numbers are three distinct states.
        /// </summary>
        [JsonProperty("has_team_questionnaire")]
        public int? hasTeamQuestionnaire;
    }
}
