/*
 * Extends the raid attack response with a connection ID. Merge copies the raid, event points,
 * story, ranking, items and encounter story from another attack response into this one.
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
    /// 練習レイド情報Response
    /// </summary>
    [Serializable]
    public partial class PracticeRaidInfoResponse : Obtero.Models.Data.Response.PracticeRaidAttackResponse
    {

		/// <summary>
    /// コネクションID
		/// </summary>
		[JsonProperty("connection_id")]
		public string connectionId;
        public PracticeRaidInfoResponse()
        {
        }

        /// <summary>
        /// Assigns exactly these six fields and leaves connectionId and everything else unchanged.
        /// A null data throws on the first read.
        /// </summary>
        public virtual void Merge(Obtero.Models.Data.Response.PracticeRaidAttackResponse data)
        {
            userRaid = data.userRaid;
            userEventPoints = data.userEventPoints;
            story = data.story;
            eventUserRanking = data.eventUserRanking;
            userItems = data.userItems;
            encountStory = data.encountStory;
        }
    }
}
