/*
 * Holds the reply to a meteor chance-ball refill call. It adds the affected user item and a chance
 * count to the MeteorCollectData fields. Deserialization fills every field, and Merge can then
 * replace the inherited ones from another payload.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>流星獲得API返却データ</summary>
    [Serializable]
    public class MeteorRefillChanceBallResponse : MeteorCollectData
    {
        /// <summary>
        /// Parameterless constructor Json.NET needs. chanceCount stays 0 and userItem stays null
        /// when their keys are missing.
        /// </summary>
        public MeteorRefillChanceBallResponse() {}

        /// <summary>ユーザー所持アイテム</summary>
        [JsonProperty("user_item")]
        public UserItemLargeData userItem;
        /// <summary>回数</summary>
        [JsonProperty("chance_count")]
        public int chanceCount;

        /// <summary>
        /// Assigns the inherited fields from data, including meteorBricks and destroyedMks, sharing
        /// references rather than cloning them. userItem and chanceCount are left alone, so they
        /// keep the values read from the response. Passing null throws NullReferenceException.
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
