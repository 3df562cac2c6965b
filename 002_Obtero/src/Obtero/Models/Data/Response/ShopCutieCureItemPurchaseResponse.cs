/*
 * Holds the shop entry bought, the resulting user item and the balances after purchase. Both
 * balances are nullable, so a missing key leaves null rather than 0.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopCutieCureItemPurchaseResponse : AbstractEntity
    {
		[JsonProperty("after_coin")]
        public int? afterCoin;
		[JsonProperty("after_gold")]
        public int? afterGold;
		[JsonProperty("shop_cutie_cure_item")]
        public ShopCutieCureItemLargeData shopCutieCureItem;
		[JsonProperty("user_cutie_cure_item")]
        public UserCutieCureItemData userCutieCureItem;

		#region Transient

		#endregion
    }
    
}
