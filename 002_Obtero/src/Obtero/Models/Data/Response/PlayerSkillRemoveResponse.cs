/*
 * Reply model carrying the player, skill book and remaining coins, like the other skill replies,
 * plus a list of user items.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class PlayerSkillRemoveResponse : AbstractEntity {
        [JsonProperty("player")]
        public PlayerLargeData player;

        [JsonProperty("user_skill_book")]
        public UserSkillBookData userSkillBook;

        [JsonProperty("after_coin")]
        public int afterCoin;

        /// <summary>
        /// The list stays null, not empty, when "user_items" is missing from the JSON.
        /// </summary>
        [JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;
    }
}
