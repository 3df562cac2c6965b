/*
 * Reply for resuming a practice, nesting the card list, raid, team battle and derby info replies.
 * Each is null when its key is missing, so only the kinds the server sends are filled.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeResumeInfoResponse : AbstractEntity {
        [JsonProperty("card_list_info")]
        public PracticeCardListResponse cardListInfo;

        [JsonProperty("practice_raid_info")]
        public PracticeRaidInfoResponse practiceRaidInfo;

        [JsonProperty("practice_team_battle_info")]
        public PracticeTeamBattleInfoResponse practiceTeamBattleInfo;

        [JsonProperty("practice_derby_info")]
        public PracticeDerbyInfoResponse practiceDerbyInfo;
    }
}
