/*
 * Json.NET reply model holding the updated player, its skill book and the coin balance after the
 * skill change.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PlayerSkillImproveResponse : AbstractEntity {
        [JsonProperty("player")]
        public PlayerLargeData player;

        [JsonProperty("user_skill_book")]
        public UserSkillBookData userSkillBook;

        /// <summary>
        /// Plain int, so a reply without "after_coin" leaves 0 rather than marking the value as
        /// absent.
        /// </summary>
        [JsonProperty("after_coin")]
        public int afterCoin;
    }
}
