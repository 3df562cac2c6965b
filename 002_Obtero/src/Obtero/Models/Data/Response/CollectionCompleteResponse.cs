using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    /// <summary>
    /// コンプリート報酬を受け取るレスポンスです。
    /// </summary>
    [System.Serializable]
    public class CollectionCompleteResponse: AbstractEntity
    {

        /// <summary>
        /// コンプリート報酬が配布されたあとのユーザーの所持アイテム
        /// </summary>
        [JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;


    }
}
