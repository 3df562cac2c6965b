/*
 * Holds the reply to a meteor boss collection call. All of its payload fields come from
 * MeteorBossCollectData, and it adds none of its own. Merge overwrites this instance's inherited
 * fields with another payload's values, one field at a time, so an existing object can be
 * refreshed in place.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>流星獲得API返却データ</summary>
    [Serializable]
    public class MeteorBossCollectResponse : MeteorBossCollectData
    {
        public MeteorBossCollectResponse() {}

        /// <summary>
        /// Assigns each listed field from data in order. Reference-typed values end up shared with
        /// data rather than cloned, so changing such an object through either instance shows in
        /// both. A null data throws NullReferenceException on the first read.
        /// </summary>
        public virtual void Merge(MeteorBossCollectData data)
        {
            this.teamId = data.teamId;
            this.friendNum = data.friendNum;
            this.teamEventCheers = data.teamEventCheers;
            this.teamEventFeverPoint = data.teamEventFeverPoint;
            this.termNumber = data.termNumber;
            this.userEventFeverPoint = data.userEventFeverPoint;
            this.userMeteorBall = data.userMeteorBall;
            this.coin = data.coin;
            this.player = data.player;
            this.userEventPoints = data.userEventPoints;
            this.teamEventPoints = data.teamEventPoints;
            this.eventUserRanking = data.eventUserRanking;
            this.eventTeamRanking = data.eventTeamRanking;
            this.reinitRequired = data.reinitRequired;
            this.sleepTime = data.sleepTime;
            this.userItems = data.userItems;
            this.userGameItems = data.userGameItems;
            this.userCutieGrowthItems = data.userCutieGrowthItems;
            this.userCutieCureItems = data.userCutieCureItems;
            this.userCutieUtilityItems = data.userCutieUtilityItems;
            this.userSkillBooks = data.userSkillBooks;
            this.userUnlockedCuties = data.userUnlockedCuties;
            this.userMeteorBoss = data.userMeteorBoss;
        }
    }
}
