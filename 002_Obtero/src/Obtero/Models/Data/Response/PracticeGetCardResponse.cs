/*
 * Reply carrying a single updated user item.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeGetCardResponse : AbstractEntity {
        [JsonProperty("user_item")]
        public UserItemLargeData userItem;
    }
}
