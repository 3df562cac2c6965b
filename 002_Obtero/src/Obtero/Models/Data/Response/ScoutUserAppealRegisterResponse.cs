/*
 * Holds the appeal board returned under user_appeal_board, the same shape as the info reply.
 */
using Newtonsoft.Json;


namespace Obtero.Models.Data.Response
{
    [System.Serializable]
    public class ScoutUserAppealRegisterResponse : AbstractEntity
    {
		[JsonProperty("user_appeal_board")]
        public UserAppealBoardLargeData userAppealBoard;
    }
    
}
