/*
 * Holds the gold and coin balances after an exchange, plus an overflow message string that is null
 * if absent.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopExchangeGoldResponse : AbstractEntity
    {
		[JsonProperty("after_gold")]
        public int afterGold;
		[JsonProperty("after_coin")]
        public int afterCoin;
		[JsonProperty("overflow_message")]
        public string overflowMessage;

		#region Transient

		#endregion
    }
    
}
