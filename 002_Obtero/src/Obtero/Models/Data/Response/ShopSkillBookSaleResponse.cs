/*
 * Holds the reply to a skill-book sale: the coin balance afterward, the resulting skill book
 * record, and an overflow message that stays null when its key is absent.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class ShopSkillBookSaleResponse : AbstractEntity
    {
        [JsonProperty ("after_coin")]
        public int afterCoin;
        
        [JsonProperty ("user_skill_book")]
        public UserSkillBookData userSkillBook;
        
        [JsonProperty ("overflow_message")]
        public string overflowMessage;
    }
}
