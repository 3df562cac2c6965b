/*
 * Holds the coin balance after selling, the updated user item and an overflow message. afterCoin
 * is a plain int, so a missing after_coin reads as 0 rather than null.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopCutieUtilityItemSaleResponse : AbstractEntity
    {
		[JsonProperty("after_coin")]
        public int afterCoin;
		[JsonProperty("user_cutie_utility_item")]
        public UserCutieUtilityItemData userCutieUtilityItem;
		[JsonProperty("overflow_message")]
        public string overflowMessage;

		#region Transient

		#endregion
    }
    
}
