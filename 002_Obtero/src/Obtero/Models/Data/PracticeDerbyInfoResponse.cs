/*
 * Extends the derby completion response with a connection ID. Merge copies the derby, event
 * points, story, rankings and items from another completion response into this one.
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
    /// 練習ダービー情報Response
    /// </summary>
    [Serializable]
    public partial class PracticeDerbyInfoResponse : Obtero.Models.Data.Response.PracticeDerbyCompleteResponse
    {

		/// <summary>
    /// コネクションID
		/// </summary>
		[JsonProperty("connection_id")]
		public string connectionId;
        public PracticeDerbyInfoResponse()
        {
        }

        /// <summary>
        /// Only these five fields are assigned. connectionId and any other fields keep their
        /// current values, and a null data throws on the first read.
        /// </summary>
        public virtual void Merge(Obtero.Models.Data.Response.PracticeDerbyCompleteResponse data)
        {
            userDerby = data.userDerby;
            userEventPoints = data.userEventPoints;
            story = data.story;
            eventUserRankings = data.eventUserRankings;
            userItems = data.userItems;
        }
    }
}
