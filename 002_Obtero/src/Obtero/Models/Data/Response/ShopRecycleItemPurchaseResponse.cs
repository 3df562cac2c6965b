/*
 * Holds the reply to a recycle-shop purchase: the coin balance afterward plus the resulting user
 * item and game item records, each filled from its snake_case JSON key.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    [Serializable]
    public class ShopRecycleItemPurchaseResponse : AbstractEntity
    {
        [JsonProperty ("after_coin")]
        public int afterCoin;
        
        [JsonProperty ("user_item")]
        public UserItemLargeData userItem;
        
        [JsonProperty ("user_game_item")]
        public UserGameItemLargeData userGameItem;
    }
}
