/*
 * Holds the tuning values for one minigame type and difficulty level, keyed by an int id. Most
 * values are min and max float pairs for intervals, leap-up times, servant and rival wait times,
 * locations, motions and fakes. A single boss rate sits among them.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MultiRaidDifficultyData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("minigame_type")]
        public Const.MinigameType minigameType;

        [JsonProperty("difficulty_type")]
        public int difficultyType;

        /// <summary>
        /// Each min and max pair is two independent floats; this class does not relate them or
        /// enforce an order.
        /// </summary>
        [JsonProperty("interval_min")]
        public float intervalMin;

        [JsonProperty("interval_max")]
        public float intervalMax;

        [JsonProperty("leapup_time_min")]
        public float leapupTimeMin;

        [JsonProperty("leapup_time_max")]
        public float leapupTimeMax;

        [JsonProperty("wait_time_servant_min")]
        public float waitTimeServantMin;

        [JsonProperty("wait_time_servant_max")]
        public float waitTimeServantMax;

        [JsonProperty("wait_time_rival_min")]
        public float waitTimeRivalMin;

        [JsonProperty("wait_time_rival_max")]
        public float waitTimeRivalMax;

        /// <summary>
        /// bossRate is a single float with no range enforced here.
        /// </summary>
        [JsonProperty("boss_rate")]
        public float bossRate;

        [JsonProperty("location_min")]
        public float locationMin;

        [JsonProperty("location_max")]
        public float locationMax;

        [JsonProperty("motion_min")]
        public float motionMin;

        [JsonProperty("motion_max")]
        public float motionMax;

        [JsonProperty("fake_min")]
        public float fakeMin;

        [JsonProperty("fake_max")]
        public float fakeMax;

        #region 互換用
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion
    }
}
