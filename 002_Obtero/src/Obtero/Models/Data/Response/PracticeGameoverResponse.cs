/*
 * Reply model carrying only the user's items as a list.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeGameoverResponse : AbstractEntity {
        [JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;
    }
}
