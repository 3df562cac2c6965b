/*
 * Holds the reply to a meteor boss chance-ball refill call. It adds the affected user item and a
 * chance count to the MeteorBossCollectData fields. Merge lets another payload overwrite the
 * inherited part of an already deserialized instance.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>流星獲得API返却データ</summary>
    [Serializable]
    public class MeteorBossRefillChanceBallResponse : MeteorBossCollectData
    {
        /// <summary>
        /// Parameterless constructor for Json.NET. If chance_count is missing from the JSON,
        /// chanceCount stays 0.
        /// </summary>
        public MeteorBossRefillChanceBallResponse() {}

        /// <summary>ユーザー所持アイテム</summary>
        [JsonProperty("user_item")]
        public UserItemLargeData userItem;
        /// <summary>回数</summary>
        [JsonProperty("chance_count")]
        public int chanceCount;

        /// <summary>
        /// Reassigns every listed inherited field from data, sharing reference values rather than
        /// cloning them. userItem and chanceCount are untouched, so they keep the values read from
        /// user_item and chance_count. A null data throws NullReferenceException.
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
