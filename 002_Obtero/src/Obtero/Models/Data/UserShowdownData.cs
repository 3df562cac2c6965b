using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>
    /// Showdown session state: a token, status, the current opponent group and the expiry.
    /// </summary>
    [Serializable]
    public class UserShowdownData : AbstractEntity
    {
        public UserShowdownData()
        {
        }

        [JsonProperty("showdown_token")]
        public string showdownToken;

        [JsonProperty("status")]
        public int status;

        [JsonProperty("showdown_opponent_group")]
        public ShowdownOpponentGroupData showdownOpponentGroup;

        [JsonProperty("expired_at")]
        [JsonConverter(typeof(Response.DateTimeConverter))]
        public DateTime expiredAt;

        /// <summary>
        /// A null opponent group also counts as a win, so a missing group never blocks completion.
        /// </summary>
        public bool IsWinAllRivals()
        {
            return showdownOpponentGroup == null || showdownOpponentGroup.IsAllDetroyed();
        }
    }
}
