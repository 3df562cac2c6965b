/*
 * Holds the coin balance after a sale and an overflow message, each mapped by its key.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopRecycleGameItemSaleResponse : AbstractEntity
    {
		[JsonProperty("after_coin")]
        public int afterCoin;
		[JsonProperty("overflow_message")]
        public string overflowMessage;
    }
    
}
