/*
 * Holds the appeal board entries found and the remaining scout count. The list is null rather than
 * empty when user_appeal_boards is missing.
 */
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ScoutSearchAppealResponse : AbstractEntity
    {
		[JsonProperty("user_appeal_boards")]
        public List<UserAppealBoardDetailData> userAppealBoards;
		[JsonProperty("scout_remain_count")]
        public int scoutRemainCount;

		#region Transient

		#endregion
    }
    
}
