/*
 * Holds the coin balance after a multi sale and an overflow message. The balance reads 0 when
 * missing.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopGameItemMultiSaleResponse : AbstractEntity
    {
		[JsonProperty("after_coin")]
        public int afterCoin;
		[JsonProperty("overflow_message")]
        public string overflowMessage;

		#region Transient

		#endregion
    }
    
}
