using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    /// <summary>
    /// コレクションのウィッシュリスト配布のレスポンスです。
    /// </summary>
    [System.Serializable]
    public class CollectionWishlistGrantResponse : AbstractEntity
    {
        /// <summary>
        /// Gets or sets the user item.
        /// </summary>
        /// <value>The user item.</value>
        [JsonProperty("user_item")]
        public UserItemLargeData userItem;

        /// <summary>
        /// Gets or sets the grant amount.
        /// </summary>
        /// <value>The grant amount.</value>
        [JsonProperty("grant_amount")]
        public int? grantAmount;
    }

}
