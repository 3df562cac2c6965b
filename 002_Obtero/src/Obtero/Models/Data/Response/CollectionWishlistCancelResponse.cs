using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    /// <summary>
    /// コレクションのウィッシュリストCancelのレスポンスです。
    /// </summary>
    [System.Serializable]
    public class CollectionWishlistCancelResponse : AbstractEntity
    {
        /// <summary>
        /// Gets or sets the wish list.
        /// </summary>
        /// <value>The wish list.</value>
        [JsonProperty("user_collection_wishlist")]
        public UserCollectionWishlistLargeData userCollectionWishlist;
    }
}
