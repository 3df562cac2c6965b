/*
 * Holds the shop entry bought, the resulting user item and the coin and gold balances after
 * purchase. Both balances are nullable and stay null when their keys are missing.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopCutieUtilityItemPurchaseResponse : AbstractEntity
    {
		[JsonProperty("after_coin")]
        public int? afterCoin;
		[JsonProperty("after_gold")]
        public int? afterGold;
		[JsonProperty("shop_cutie_utility_item")]
        public ShopCutieUtilityItemLargeData shopCutieUtilityItem;
		[JsonProperty("user_cutie_utility_item")]
        public UserCutieUtilityItemData userCutieUtilityItem;

		#region Transient

		#endregion
    }
    
}
