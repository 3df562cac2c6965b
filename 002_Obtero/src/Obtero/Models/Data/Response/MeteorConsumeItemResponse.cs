/*
 * Holds the reply to a meteor item-use call. It adds the consumed user item and a lottery result
 * to the MeteorCollectData fields. Merge overwrites only the inherited fields from another payload
 * and leaves the two added fields alone.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>流星獲得API返却データ</summary>
    [Serializable]
    public class MeteorConsumeItemResponse : MeteorCollectData
    {
        /// <summary>
        /// Parameterless constructor so Json.NET can create the object before assigning user_item
        /// and card_result.
        /// </summary>
        public MeteorConsumeItemResponse() {}

        /// <summary>ユーザー所持アイテム</summary>
        [JsonProperty("user_item")]
        public UserItemLargeData userItem;
        /// <summary>宝くじ抽選結果</summary>
        [JsonProperty("card_result")]
        public object cardResult;

        /// <summary>
        /// Reassigns the inherited fields from data, including meteorBricks and destroyedMks.
        /// userItem and cardResult are not assigned and so keep their values. cardResult is typed
        /// object, so Json.NET stores a JObject, a JArray or a primitive, depending on the JSON. A
        /// null data throws.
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
