/*
 * Decoded game history list with a start date parsed by the project's DateTimeConverter; a missing
 * date stays at DateTime's default value.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GameHistoryResponse : AbstractEntity
    {
        [JsonProperty("game_histories")]

        public List<GameData> gameHistories;

        [JsonProperty("start_date")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]

        public DateTime startDate;
    }
}
