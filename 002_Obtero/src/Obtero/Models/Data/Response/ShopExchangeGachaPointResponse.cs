/*
 * Holds the gacha point and coin balances after an exchange, both plain ints that read 0 when
 * missing.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ShopExchangeGachaPointResponse : AbstractEntity
    {
		[JsonProperty("after_gacha_point")]
        public int afterGachaPoint;
		[JsonProperty("after_coin")]
        public int afterCoin;

		#region Transient

		#endregion
    }
    
}
