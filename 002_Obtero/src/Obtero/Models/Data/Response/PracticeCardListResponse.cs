/*
 * Practice card reply: the user's items plus a history of card results; PracticeResumeInfoResponse
 * embeds this type as its card_list_info.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeCardListResponse : AbstractEntity {
        [JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;

        [JsonProperty("card_result_history")]
        public PracticeCardResultHistoryData cardResultHistory;
    }
}
