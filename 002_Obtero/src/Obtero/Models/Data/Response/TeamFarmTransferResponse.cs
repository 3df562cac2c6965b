/*
 * Maps the reply to a farm transfer: team, the user's request status, season ranking, team
 * players, background number, tutorial phase, game items and equipment sets, own players, cutie
 * data and farm league id. All of these are public fields filled from snake_case keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Obtero.Service;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class TeamFarmTransferResponse : AbstractEntity
    {
        [JsonProperty ("team")]
        public TeamLargeData team;
        
        /// <summary>
        /// Typed as the ProfileService.TeamMemberRequestStatus enum, so Json.NET accepts either the
        /// integer value or the member name from the JSON.
        /// </summary>
        [JsonProperty ("team_member_request_status")]
        public ProfileService.TeamMemberRequestStatus teamMemberRequestStatus;
        
        [JsonProperty ("season_team_ranking")]
        public TeamRankingMinimumData seasonTeamRanking;
        
        [JsonProperty ("players")]
        public List<TeamPlayerMinimumData> players;
        
        [JsonProperty ("background_image_number")]
        public int backgroundImageNumber;
        
        [JsonProperty ("user_tutorial_phase")]
        public UserTutorialPhaseLargeData userTutorialPhase;
        
        [JsonProperty ("user_game_items")]
        public List<UserGameItemLargeData> userGameItems;
        
        [JsonProperty ("user_game_item_equipment_set_list")]
        public List<UserGameItemEquipmentSetData> userGameItemEquipmentSetList;
        
        [JsonProperty ("my_players")]
        public List<PlayerLargeData> myPlayers;
        
        [JsonProperty ("cutie_change_info")]
        public CutieChangeInfoData cutieChangeInfo;
        
        [JsonProperty ("user_unlocked_cuties")]
        public List<UserUnlockedCutieData> userUnlockedCuties;

        [JsonProperty ("farm_league_id")]
        public int farmLeagueId;
        
        /// <summary>
        /// A nullable int: null when has_team_questionnaire is missing or null, which a caller can
        /// tell apart from 0.
        /// </summary>
        [JsonProperty ("has_team_questionnaire")]
        public int? hasTeamQuestionnaire;
    }
}
