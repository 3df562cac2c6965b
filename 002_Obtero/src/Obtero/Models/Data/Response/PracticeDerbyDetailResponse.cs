/*
 * Derby detail reply: the base derby fields plus team cheers and an amulet flag, where Merge
 * refreshes only the inherited fields.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeDerbyDetailResponse : PracticeDerbyUserResponseBase {
        [JsonProperty("team_event_cheers")]
        public List<TeamEventCheerDetailData> teamEventCheers;

        /// <summary>
        /// Converted by BoolConverter, unlike the int isUseAmulet in PracticeRaidDetailResponse.
        /// </summary>
        [JsonProperty("is_use_amulet")]
        [JsonConverter(typeof(BoolConverter))]
        public bool isUseAmulet;

        /// <summary>
        /// Declared here, not inherited; it makes the same four assignments as
        /// PracticeDerbyCompleteResponse.Merge, while teamEventCheers and isUseAmulet keep their
        /// values.
        /// </summary>
        public virtual void Merge(PracticeDerbyUserResponseBase data)
        {
            this.userDerby = data.userDerby;
            this.userEventPoints = data.userEventPoints;
            this.story = data.story;
            this.eventUserRankings = data.eventUserRankings;
        }
    }
}
