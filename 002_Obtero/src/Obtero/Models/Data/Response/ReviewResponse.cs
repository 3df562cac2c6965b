/*
 * Holds one store URL string read from pop_up_review_store_url.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ReviewResponse : AbstractEntity
    {
		[JsonProperty("pop_up_review_store_url")]
        public string popUpReviewStoreUrl;

		#region Transient

		#endregion
    }
    
}
