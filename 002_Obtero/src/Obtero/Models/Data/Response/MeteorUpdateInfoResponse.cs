/*
 * Holds the reply to a meteor info-update call. It has the MeteorCollectData fields and also
 * implements MeteorUpdateInfoDataEntity. Merge overwrites every listed inherited field from
 * another payload, so an existing instance can take on newer values.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>流星獲得API返却データ</summary>
    [Serializable]
    public class MeteorUpdateInfoResponse : MeteorCollectData, MeteorUpdateInfoDataEntity
    {
        /// <summary>
        /// Public parameterless constructor for Json.NET deserialization.
        /// </summary>
        public MeteorUpdateInfoResponse() {}

        /// <summary>
        /// Copies each listed field from data, with meteorBricks and destroyedMks in place of
        /// userMeteorBoss. Reference-typed values become shared between the two objects. A null
        /// data throws NullReferenceException.
        /// </summary>
        public virtual void Merge(MeteorCollectData data)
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
            this.meteorBricks = data.meteorBricks;
            this.destroyedMks = data.destroyedMks;
        }
    }
}
