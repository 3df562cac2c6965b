/*
 * Holds the coin balance after selling, the updated user item and an overflow message. A missing
 * after_coin reads as 0.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopItemSaleResponse : AbstractEntity
    {
		[JsonProperty("after_coin")]
        public int afterCoin;
		[JsonProperty("user_item")]
        public UserItemLargeData userItem;
		[JsonProperty("overflow_message")]
        public string overflowMessage;
    }
    
}
