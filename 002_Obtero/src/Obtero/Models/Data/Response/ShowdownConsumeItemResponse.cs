/*
 * Holds the reply to using an item in a showdown: the updated item record and an untyped card
 * result.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class ShowdownConsumeItemResponse : AbstractEntity
    {
        [JsonProperty ("user_item")]
        public UserItemLargeData userItem;
        
        /// <summary>
        /// Typed as object, so Json.NET leaves a nested JSON value here as a JToken (JObject,
        /// JArray or JValue) for the caller to inspect and convert.
        /// </summary>
        [JsonProperty ("card_result")]
        public object cardResult;
    }
}
