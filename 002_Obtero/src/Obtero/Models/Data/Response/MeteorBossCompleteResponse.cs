/*
 * Holds the reply to a meteor boss completion call. It adds a list of meteor bricks on top of the
 * fields inherited from MeteorBossCollectData. Deserialization fills the whole object, and Merge
 * can then overwrite the inherited fields from another payload.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using System.Collections.Generic;
    using Newtonsoft.Json;

    /// <summary>流星獲得API返却データ</summary>
    [Serializable]
    public class MeteorBossCompleteResponse : MeteorBossCollectData
    {
        /// <summary>
        /// Public parameterless constructor, so Json.NET can create the instance before filling
        /// fields from their JsonProperty names.
        /// </summary>
        public MeteorBossCompleteResponse() {}

        /// <summary>流星大岩</summary>
        [JsonProperty("meteor_bricks")]
        public List<MeteorBrickData> meteorBricks;

        /// <summary>
        /// Copies the inherited fields from data by plain assignment, with shared references for
        /// reference types. meteorBricks is never touched here, so it keeps whatever value it
        /// already had, for example from meteor_bricks during deserialization. A null data throws
        /// on the first read.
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
