/*
 * Holds the coin balance after purchase and the resulting user game item. A missing after_coin
 * reads as 0.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopRecycleGameItemPurchaseResponse : AbstractEntity
    {
		[JsonProperty("after_coin")]
        public int afterCoin;
		[JsonProperty("user_game_item")]
        public UserGameItemLargeData userGameItem;

		#region Transient

		#endregion
    }
    
}
