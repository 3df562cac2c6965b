/*
 * Holds the coin balance after selling, the updated user item and an overflow message string. The
 * message is null if absent; a missing coin value reads 0.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopCutieGrowthItemSaleResponse : AbstractEntity
    {
		[JsonProperty("after_coin")]
        public int afterCoin;
		[JsonProperty("user_cutie_growth_item")]
        public UserCutieGrowthItemData userCutieGrowthItem;
		[JsonProperty("overflow_message")]
        public string overflowMessage;
    }
    
}
