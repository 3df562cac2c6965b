/*
 * Adds nested team and player objects to an appeal board record; Merge refreshes the base fields
 * from a plain record.
 */
using Newtonsoft.Json;
using Beltelio;

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class TeamAppealBoardDetailData : TeamAppealBoardLargeData
    {
#pragma warning disable 109
		
        [JsonProperty("team")   ] public new TeamLargeData team;
        [JsonProperty("player") ] public new AppealPlayerData player;
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TeamAppealBoardDetailData() {}
        
#pragma warning restore 109

        /// <summary>
        /// マージ
        /// </summary>
        public virtual void Merge(TeamAppealBoardLargeData data)
        {
            // Copies each field the base class declares, but never team or player, so nested
            // objects already loaded are kept.
            this.id = data.id;
			this.teamId = data.teamId;
			this.playStyle = data.playStyle;
			this.talkType = data.talkType;
			this.appeal = data.appeal;
			this.expiredAt = data.expiredAt;
			this.isDeleted = data.isDeleted;

        }
    }
}
