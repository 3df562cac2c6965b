/*
 * Holds the coin balance after selling, the updated user item and an overflow message. afterCoin
 * is a plain int and reads 0 when missing.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopCutieCureItemSaleResponse : AbstractEntity
    {
		[JsonProperty("after_coin")]
        public int afterCoin;
		[JsonProperty("user_cutie_cure_item")]
        public UserCutieCureItemData userCutieCureItem;
		[JsonProperty("overflow_message")]
        public string overflowMessage;
    }
    
}
