/*
 * Holds the appeal board returned under user_appeal_board, null if absent.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ScoutUserAppealInfoResponse : AbstractEntity
    {
		[JsonProperty("user_appeal_board")]
        public UserAppealBoardLargeData userAppealBoard;
    }
    
}
