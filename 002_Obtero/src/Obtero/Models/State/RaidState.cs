/*
 * Holds a raid event's master data and the player's raid status. SetEvent loads the event by id,
 * UpdateUserState copies raid, point and ranking data from a server response, and totalPoint sums
 * the point entries.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Models.Data;
using static Obtero.Const;
using Obtero.Models.Data.Response;

namespace Obtero.Models.State
{
    public class RaidState : IBaseState, IExportable
    {
        #region Fields
        public EventLargeData eventData;
        public UserRaidLargeData userRaid;
        public List<UserEventPointLargeData> userEventPoints;
        public EventUserRankingLargeData eventUserRanking;
        #endregion

        #region Constructor
        public RaidState()
        {
        }
        #endregion

        #region Get Model
        public void SetEvent(int eventId)
        {
            // Replaces eventData with the result of the master data lookup for this id.
            eventData = Common.MasterDataManager.GetEvent(eventId);
        }
        #endregion

        #region Set Model
        public void UpdateUserState(RaidUserResponseBase response)
        {
            userRaid = response.userRaid;
            userEventPoints = response.userEventPoints;
            eventUserRanking = response.eventUserRanking;
        }
        #endregion

        /// <summary>
        /// Recomputed on each read as a long; a null list gives 0, and points of 100 and 250 give
        /// 350.
        /// </summary>
        public long totalPoint {
            get {
                long totalPoint = 0;
                if (userEventPoints != null) {
                    foreach (var userEventPoint in userEventPoints) {
                        totalPoint += userEventPoint.point;
                    }
                }
                return totalPoint;
            }
        }
    }
}
