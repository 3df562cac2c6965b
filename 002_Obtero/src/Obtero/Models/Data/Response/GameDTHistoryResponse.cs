/*
 * Decoded timeline history held in a plain list field, not in the virtual property that the update
 * replies use.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GameDTHistoryResponse : AbstractEntity
    {
        [JsonProperty("game_timelines")]
        public List<GameTimelineLargeData> gameTimelines;
    }
}
