/*
 * Holds the reply to a meteor ball-refill call. It adds the current ball count and the time of the
 * last ball update to the MeteorCollectData fields. The timestamp is parsed through the project's
 * DateTimeConverter. Merge can overwrite the inherited fields from another payload while keeping
 * these two refill values.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>流星獲得API返却データ</summary>
    [Serializable]
    public class MeteorRefillBallResponse : MeteorCollectData
    {
        /// <summary>
        /// Parameterless constructor for Json.NET. If their keys are missing, currentPhysical stays
        /// 0 and physicalUpdatedAt stays default(DateTime).
        /// </summary>
        public MeteorRefillBallResponse() {}

        /// <summary>流星ボール数</summary>
        [JsonProperty("current_physical")]
        public int currentPhysical;
        /// <summary>流星ボール回復時間</summary>
        [JsonConverter(typeof(Obtero.Models.Data.Response.DateTimeConverter))]
        [JsonProperty("physical_updated_at")]
        public DateTime physicalUpdatedAt;

        /// <summary>
        /// Copies the inherited fields from data, including meteorBricks and destroyedMks, as
        /// direct assignments that share reference values. currentPhysical and physicalUpdatedAt
        /// are not touched, so the refill result survives a merge. A null data throws
        /// NullReferenceException on the first access.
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
