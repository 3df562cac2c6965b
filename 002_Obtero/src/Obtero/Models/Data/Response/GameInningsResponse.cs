/*
 * Decoded innings list with a modification epoch string and flags for live watching.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GameInningsResponse : AbstractEntity
    {
        [JsonProperty("game_innings")]

        public List<GameInningData> gameInnings;

        [JsonProperty("modified_epoch")]

        public String modifiedEpoch;

        /// <summary>
        /// This flag and isEnabledLiveWatching are both read through BoolConverter.
        /// </summary>
        [JsonProperty("is_live_watching")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]

        public Boolean isLiveWatching;

        [JsonProperty("is_enabled_live_watching")]
        [JsonConverter(typeof(Obtero.Models.Data.Response.BoolConverter))]

        public Boolean isEnabledLiveWatching;

        /// <summary>
        /// A nullable integer rather than a BoolConverter flag: it is null when the key is missing
        /// or null, and otherwise holds the number as sent.
        /// </summary>
        [JsonProperty("is_ad_video_available")]

        public Int32? isAdVideoAvailable;
    }
}
