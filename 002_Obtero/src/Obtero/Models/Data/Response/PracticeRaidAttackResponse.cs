/*
 * Raid attack reply: the base raid fields plus user items and an encounter story, with Merge to
 * take the base fields from another reply.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeRaidAttackResponse : PracticeRaidUserResponseBase {
        [JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;

        [JsonProperty("encount_story")]
        public StoryData encountStory;

        /// <summary>
        /// Copies userRaid, userEventPoints, story and eventUserRanking by reference. userItems and
        /// encountStory keep their values, and a null data throws NullReferenceException.
        /// </summary>
        public virtual void Merge(PracticeRaidUserResponseBase data)
        {
            this.userRaid = data.userRaid;
            this.userEventPoints = data.userEventPoints;
            this.story = data.story;
            this.eventUserRanking = data.eventUserRanking;
        }
    }
}
