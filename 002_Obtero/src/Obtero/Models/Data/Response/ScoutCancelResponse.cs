/*
 * Holds only scout_remain_count, which reads as 0 when missing since the field is a plain int.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ScoutCancelResponse : AbstractEntity
    {
		[JsonProperty("scout_remain_count")]
        public int scoutRemainCount;

		#region Transient

		#endregion
    }
    
}
