/*
 * Holds the reply to a meteor collection call. All of its fields come from MeteorCollectData, and
 * it adds none. Merge overwrites those fields from another MeteorCollectData, including the brick
 * list and destroyedMks, so one instance can be refreshed in place.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>流星獲得API返却データ</summary>
    [Serializable]
    public class MeteorCollectResponse : MeteorCollectData
    {
        /// <summary>
        /// Parameterless constructor so Json.NET can instantiate the type during deserialization.
        /// </summary>
        public MeteorCollectResponse() {}

        /// <summary>
        /// Copies meteorBricks and destroyedMks where the boss-based Merge methods copy
        /// userMeteorBoss instead. Every value is assigned directly, so reference types end up
        /// shared with data. A null data throws NullReferenceException.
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
