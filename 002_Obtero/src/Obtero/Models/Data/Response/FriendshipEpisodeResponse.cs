/*
 * Decoded reply carrying one text body, which stays null when the key is missing.
 */
using System;
using Newtonsoft.Json;

using Obtero.Models.Data;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class FriendshipEpisodeResponse : AbstractEntity
    {
        [JsonProperty("body")]

        public String body;
    }
}
