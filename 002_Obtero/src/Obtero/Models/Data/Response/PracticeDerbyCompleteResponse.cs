/*
 * Derby reply: the shared derby fields from its base plus user items, with Merge to take the base
 * fields from another reply.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeDerbyCompleteResponse : PracticeDerbyUserResponseBase {
        [JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;

        /// <summary>
        /// Assigns the four base fields from data by reference, so lists are shared rather than
        /// copied. userItems is left untouched, nulls in data overwrite current values, and a null
        /// data throws NullReferenceException.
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
