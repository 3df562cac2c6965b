/*
 * Extends the team battle attack response with a connection ID. Merge copies the team and user
 * event points, the ranking and the items from another attack response into this one.
 */
#pragma warning disable 0169
#pragma warning disable 1591
using System;
using Obtero.Common;

namespace Obtero.Models.Data
{
    using Newtonsoft.Json;
    using Obtero.Models.Data;
    using Obtero.Models.Data.Response;


	#pragma warning restore 0169
	#pragma warning restore 1591

    /// <summary>
    /// 練習チーム対抗戦情報Response
    /// </summary>
    [Serializable]
    public partial class PracticeTeamBattleInfoResponse : Obtero.Models.Data.Response.PracticeTeamBattleAttackResponse
    {

		/// <summary>
    /// コネクションID
		/// </summary>
		[JsonProperty("connection_id")]
		public string connectionId;
        public PracticeTeamBattleInfoResponse()
        {
        }

        /// <summary>
        /// Assigns only these four fields, so connectionId keeps its value. A null data throws when
        /// teamEventPoints is read.
        /// </summary>
        public virtual void Merge(Obtero.Models.Data.Response.PracticeTeamBattleAttackResponse data)
        {
            teamEventPoints = data.teamEventPoints;
            userEventPoints = data.userEventPoints;
            eventUserRanking = data.eventUserRanking;
            userItems = data.userItems;
        }
    }
}
