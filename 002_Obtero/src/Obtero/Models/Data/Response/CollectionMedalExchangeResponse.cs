using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    /// <summary>
    /// コレクションページのメダル交換のレスポンスです。
    /// </summary>
    [System.Serializable]
    public class CollectionMedalExchangeResponse: AbstractEntity
    {

        /// <summary>
        /// 交換した賞品の一覧です。
        /// </summary>
        [JsonProperty("user_gifts")]
        public List<UserGiftLargeData> userGifts;

        /// <summary>
        /// 交換後のメダル数です。
        /// </summary>
        [JsonProperty("after_medal")]
        public int afterMedal;


    }
}
