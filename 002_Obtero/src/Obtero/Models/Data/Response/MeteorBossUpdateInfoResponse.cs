/*
 * Holds the reply to a meteor boss info-update call. It has the MeteorBossCollectData fields, and
 * it also implements MeteorUpdateInfoDataEntity so it can be handled as that interface. Merge
 * overwrites the inherited fields from another payload, one assignment at a time.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>流星獲得API返却データ</summary>
    [Serializable]
    public class MeteorBossUpdateInfoResponse : MeteorBossCollectData, MeteorUpdateInfoDataEntity
    {
        /// <summary>
        /// Public parameterless constructor that Json.NET uses to create the instance before
        /// filling its fields.
        /// </summary>
        public MeteorBossUpdateInfoResponse() {}

        /// <summary>
        /// Assigns each listed field from data. References are shared, not cloned, so edits made
        /// through data stay visible here. A null data throws NullReferenceException at the first
        /// read.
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
