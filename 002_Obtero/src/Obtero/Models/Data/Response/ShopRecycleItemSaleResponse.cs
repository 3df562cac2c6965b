/*
 * Holds the reply to a recycle-shop sale: the coin balance afterward, the updated item record, and
 * an overflow message that stays null when its key is absent.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class ShopRecycleItemSaleResponse : AbstractEntity
    {
        [JsonProperty ("after_coin")]
        public int afterCoin;
        
        [JsonProperty ("user_item")]
        public UserItemLargeData userItem;
        
        [JsonProperty ("overflow_message")]
        public string overflowMessage;
    }
}
