/*
 * Holds one scout detail and the remaining scout count. The count reads 0 if its key is missing.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ScoutResponse : AbstractEntity
    {
		[JsonProperty("team_scout")]
        public TeamScoutDetailData teamScout;
		[JsonProperty("scout_remain_count")]
        public int scoutRemainCount;

		#region Transient

		#endregion
    }
    
}
