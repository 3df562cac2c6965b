using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    /// <summary>
    /// コレクションのウィッシュリストAddのレスポンスです。
    /// </summary>
    [System.Serializable]
    public class CollectionWishlistAddResponse : AbstractEntity
    {
        /// <summary>
        /// Gets or sets the wish list.
        /// </summary>
        /// <value>The wish list.</value>
        [JsonProperty("user_collection_wishlist")]
        public UserCollectionWishlistLargeData userCollectionWishlist;
    }

}
