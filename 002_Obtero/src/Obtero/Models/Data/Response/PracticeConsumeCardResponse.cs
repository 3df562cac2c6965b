/*
 * Card consumption reply: the updated user item and a card result typed as object, so its shape is
 * left to the reader.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PracticeConsumeCardResponse : AbstractEntity {
        [JsonProperty("user_item")]
        public UserItemLargeData userItem;

        /// <summary>
        /// Json.NET fills an object-typed field with a JToken for JSON objects or arrays, or with a
        /// primitive for scalars.
        /// </summary>
        [JsonProperty("card_result")]
        public object cardResult;
    }
}
