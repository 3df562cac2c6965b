/*
 * Carries only a list of news ids read from the news_ids array.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
    [Serializable]
    public class NewsInfoData : AbstractEntity
    {
        [JsonProperty("news_ids")]
        public List<int> newsIds;
    }
}
