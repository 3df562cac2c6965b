using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{

    /// <summary>
    /// コレクションのウィッシュリストのレスポンスです。
    /// </summary>
    [System.Serializable]
    public class CollectionWishlistListInfoResponse : AbstractEntity
    {

        /// <summary>
        /// ユーザーのcollectionWishlist一覧です。
        /// </summary>
        [JsonProperty("user_collection_wishlists")]
        public List<UserCollectionWishlistLargeData> userCollectionWishlists;
    }

}
