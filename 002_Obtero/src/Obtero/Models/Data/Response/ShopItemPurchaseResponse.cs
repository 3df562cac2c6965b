/*
 * Holds nullable coin and gold balances, the shop item bought, one user item and a list of user
 * game items. A null balance means the key was absent or null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopItemPurchaseResponse : AbstractEntity
    {
		[JsonProperty("after_coin")]
        public int? afterCoin;
		[JsonProperty("after_gold")]
        public int? afterGold;
		[JsonProperty("shop_item")]
        public ShopItemLargeData shopItem;
		[JsonProperty("user_item")]
        public UserItemLargeData userItem;
		[JsonProperty("user_game_items")]
        public List<UserGameItemLargeData> userGameItems;

		#region Transient

		#endregion
    }
    
}
