/*
 * Holds the shop entry bought, the resulting user item and the coin and gold balances after
 * purchase. Both balances are nullable and stay null when their keys are missing.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopCutieGrowthItemPurchaseResponse : AbstractEntity
    {
		[JsonProperty("after_coin")]
        public int? afterCoin;
		[JsonProperty("after_gold")]
        public int? afterGold;
		[JsonProperty("shop_cutie_growth_item")]
        public ShopCutieGrowthItemLargeData shopCutieGrowthItem;
		[JsonProperty("user_cutie_growth_item")]
        public UserCutieGrowthItemData userCutieGrowthItem;

		#region Transient

		#endregion
    }
    
}
