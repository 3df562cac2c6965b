/*
 * Holds the reply to a meteor boss item-use call. It adds the consumed user item and a lottery
 * result to the MeteorBossCollectData fields. Deserialization fills everything, and Merge can
 * later overwrite only the inherited part from another payload.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>流星獲得API返却データ</summary>
    [Serializable]
    public class MeteorBossConsumeItemResponse : MeteorBossCollectData
    {
        /// <summary>
        /// Parameterless constructor used when Json.NET builds the object from the response body.
        /// </summary>
        public MeteorBossConsumeItemResponse() {}

        /// <summary>ユーザー所持アイテム</summary>
        [JsonProperty("user_item")]
        public UserItemLargeData userItem;
        /// <summary>宝くじ抽選結果</summary>
        [JsonProperty("card_result")]
        public object cardResult;

        /// <summary>
        /// Reassigns the inherited fields from data one by one. userItem and cardResult are left as
        /// they were. cardResult is typed object, so Json.NET fills it with a JObject, a JArray or
        /// a primitive, depending on the JSON shape. A null data throws NullReferenceException.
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
