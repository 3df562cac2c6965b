/*
 * Holds the winning and losing pitcher ids of a game result, both read from JSON as long values.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
    [Serializable]
    public class PitcherRecordData : AbstractEntity
    {
        /// <summary>
        /// 勝ち投手ID
        /// </summary>
        [JsonProperty("win_pitcher_id")]
        public long winPitcherId;

        /// <summary>
        /// 負け投手ID
        /// </summary>
        [JsonProperty("lose_pitcher_id")]
        public long losePitcherId;

        public PitcherRecordData()
        {
        }
    }
}
