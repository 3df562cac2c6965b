using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
    /// <summary>
    /// コレクションのウィッシュリストのクローズレスポンスです。
    /// </summary>
    [System.Serializable]
    public class CollectionWishlistCloseResponse : AbstractEntity
    {

    }

}
