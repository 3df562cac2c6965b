/*
 * Holds the reply to a meteor boss lottery call. It builds on MeteorCollectData and adds a meteor
 * token and the user's meteor boss state. Merge overwrites the MeteorCollectData fields from
 * another payload, including meteorBricks and destroyedMks, but leaves the two fields declared
 * here unchanged.
 */
namespace Obtero.Models.Data.Response
{
    using System;
    using Newtonsoft.Json;

    /// <summary>流星獲得API返却データ</summary>
    [Serializable]
    public class MeteorBossLotResponse : MeteorCollectData
    {
        /// <summary>
        /// Needed so Json.NET can construct the object before assigning the meteor_token and
        /// user_meteor_boss keys.
        /// </summary>
        public MeteorBossLotResponse() {}

        /// <summary>トークン</summary>
        [JsonProperty("meteor_token")]
        public string meteorToken;
        /// <summary>ユーザー流星情報</summary>
        [JsonProperty("user_meteor_boss")]
        public UserMeteorBossData userMeteorBoss;

        /// <summary>
        /// Unlike the boss-based Merge methods, this copies meteorBricks and destroyedMks and does
        /// not assign userMeteorBoss. meteorToken and userMeteorBoss therefore survive a merge.
        /// Reference values are shared with data, and a null data throws.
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
