/*
 * Holds nullable balances and the multi-item shop entry. It also has separate lists for items,
 * growth, cure and utility items, game items and unlocked avatars, each null when its key is
 * missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopMultiItemPurchaseResponse : AbstractEntity
    {
		/// <summary>
		/// Nullable: if after_coin is missing, afterCoin stays null, whereas a sale reply's int
		/// afterCoin would read 0.
		/// </summary>
		[JsonProperty("after_coin")]
        public int? afterCoin;
		[JsonProperty("after_gold")]
        public int? afterGold;
		[JsonProperty("shop_multi_item")]
        public ShopMultiItemLargeData shopMultiItem;
		[JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;
		[JsonProperty("user_cutie_growth_items")]
        public List<UserCutieGrowthItemData> userCutieGrowthItems;
		[JsonProperty("user_cutie_cure_items")]
        public List<UserCutieCureItemData> userCutieCureItems;
		[JsonProperty("user_cutie_utility_items")]
        public List<UserCutieUtilityItemData> userCutieUtilityItems;
		[JsonProperty("user_game_items")]
        public List<UserGameItemLargeData> userGameItems;
		[JsonProperty("user_unlocked_avatars")]
        public List<UserUnlockedAvatarLargeData> userUnlockedAvatars;
    }
    
}
