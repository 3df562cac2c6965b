/*
 * Decoded reply holding one GamePlayingInfoData under the playing_info key.
 */
using System;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class GamePlayingInfoResponse : AbstractEntity
    {
        [JsonProperty("playing_info")]

        public GamePlayingInfoData playingInfo;
    }
}
