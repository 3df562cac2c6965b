/*
 * Raid detail reply with no fields of its own, only a Merge over RaidUserResponseBase.
 */
using Obtero.Models.Data;
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data.Response {
    [Serializable]
    public class RaidDetailResponse : RaidUserResponseBase {
        /// <summary>
        /// Copies userRaid, userEventPoints and eventUserRanking by reference, so lists are shared
        /// rather than copied; a null data throws NullReferenceException.
        /// </summary>
        public virtual void Merge(RaidUserResponseBase data)
        {
            this.userRaid = data.userRaid;
            this.userEventPoints = data.userEventPoints;
            this.eventUserRanking = data.eventUserRanking;
        }
    }
}
