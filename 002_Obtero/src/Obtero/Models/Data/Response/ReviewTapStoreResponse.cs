using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    /// <summary>
    /// Declares no JSON keys of its own, so only AbstractEntity's members can be filled.
    /// </summary>
    [System.Serializable]
    public class ReviewTapStoreResponse : AbstractEntity
    {    }
    
}
