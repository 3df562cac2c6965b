/*
 * Extends the base meteor collect record with a brick list and a list of 64-bit keys under
 * destroyed_mks. Merge takes over every member the base type declares from another instance.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MeteorCollectData : MeteorCollectBaseData
    {
        [JsonProperty("meteor_bricks")]
        public List<MeteorBrickData> meteorBricks;

        [JsonProperty("destroyed_mks")]
        public List<long> destroyedMks;

        /// <summary>
        /// Copies all members declared in MeteorCollectBaseData from data and leaves meteorBricks
        /// and destroyedMks as they are. The List members are assigned by reference, so this
        /// instance and data share them afterwards. The first five go through the virtual property
        /// setters, so any override runs. A null data throws NullReferenceException on the first
        /// line.
        /// </summary>
        public virtual void Merge(MeteorCollectBaseData data)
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
        }
    }
}
