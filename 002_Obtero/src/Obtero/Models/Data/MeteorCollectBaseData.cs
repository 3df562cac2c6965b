/*
 * Holds a JSON record of user and team event points, rankings, fever state, coins, player data,
 * sleep time, a re-init flag and the user's item inventories. Newtonsoft maps each snake_case key
 * to a member through JsonProperty. Five members are virtual properties over private fields, so
 * JSON reads and writes go through their getters and setters and a subclass can override them. The
 * rest are plain public fields. MeteorCollectData extends this class and copies all of these
 * members from another instance in its Merge.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MeteorCollectBaseData : AbstractEntity,
        MeteorUpdateInfoDataEntity, EventTermNumberEntity
    {
        /// <summary>
        /// Backing fields for the virtual properties in the region below; nothing else in this
        /// class touches them, so every read and write goes through those properties.
        /// </summary>
        private long _teamId;
        private int _friendNum;
        private List<TeamEventCheerDetailData> _teamEventCheers;
        private TeamEventFeverPointDetailData _teamEventFeverPoint;
        private int _termNumber;

        [JsonProperty("user_event_fever_point")]
        public UserEventFeverPointDetailData userEventFeverPoint;

        [JsonProperty("user_meteor_ball")]
        public UserMeteorBallLargeData userMeteorBall;

        [JsonProperty("coin")]
        public int coin;

        [JsonProperty("player")]
        public PlayerLargeData player;

        [JsonProperty("user_event_points")]
        public List<UserEventPointLargeData> userEventPoints;

        [JsonProperty("team_event_points")]
        public List<TeamEventPointLargeData> teamEventPoints;

        [JsonProperty("event_user_ranking")]
        public EventUserRankingLargeData eventUserRanking;

        [JsonProperty("event_team_ranking")]
        public EventTeamRankingLargeData eventTeamRanking;

        /// <summary>
        /// reinit_required is read through Response.BoolConverter rather than Newtonsoft's default
        /// bool handling, so that converter decides how the JSON value becomes a bool.
        /// </summary>
        [JsonConverter(typeof(Response.BoolConverter))]
        [JsonProperty("reinit_required")]
        public bool reinitRequired;

        [JsonProperty("sleep_time")]
        public float sleepTime;

        [JsonProperty("user_items")]
        public List<UserItemLargeData> userItems;

        [JsonProperty("user_game_items")]
        public List<UserGameItemLargeData> userGameItems;

        [JsonProperty("user_cutie_growth_items")]
        public List<UserCutieGrowthItemData> userCutieGrowthItems;

        [JsonProperty("user_cutie_cure_items")]
        public List<UserCutieCureItemData> userCutieCureItems;

        [JsonProperty("user_cutie_utility_items")]
        public List<UserCutieUtilityItemData> userCutieUtilityItems;

        [JsonProperty("user_skill_books")]
        public List<UserSkillBookData> userSkillBooks;

        [JsonProperty("user_unlocked_cuties")]
        public List<UserUnlockedCutieData> userUnlockedCuties;

        #region 互換用

        /// <summary>
        /// JsonProperty sits on the property rather than the backing field, so Newtonsoft calls
        /// this setter when it deserializes, and an override in a subclass sees every incoming
        /// value.
        /// </summary>
        [JsonProperty("team_id")]
        public virtual long teamId {
            get { return _teamId; }
            set { _teamId = value; }
        }

        [JsonProperty("friend_num")]
        public virtual int friendNum {
            get { return _friendNum; }
            set { _friendNum = value; }
        }

        [JsonProperty("team_event_cheers")]
        public virtual List<TeamEventCheerDetailData> teamEventCheers {
            get { return _teamEventCheers; }
            set { _teamEventCheers = value; }
        }

        [JsonProperty("team_event_fever_point")]
        public virtual TeamEventFeverPointDetailData teamEventFeverPoint {
            get { return _teamEventFeverPoint; }
            set { _teamEventFeverPoint = value; }
        }

        [JsonProperty("term_number")]
        public virtual int termNumber {
            get { return _termNumber; }
            set { _termNumber = value; }
        }        

        #endregion
    }
}
