/*
 * Defines one meteor of an event: its type and sub type, its life, and integer lists for bonus
 * points, coins, abilities and balls. Nested enums hold the type codes.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MeteorData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("event_id")]
        public int eventId;

        [JsonProperty("type")]
        public MeteorType type;

        /// <summary>
        /// The members have no explicit numbers, so they take 0, 1 and 2 in order, and None is the
        /// value of an unset field.
        /// </summary>
        public enum MeteorType
        {
            None,
            Normal,
            Boss,
        }

        [JsonProperty("sub_type")]
        public MeteorSubType subType;

        /// <summary>
        /// Normal through Bomb take 1 to 7 implicitly, and None is 0.
        /// </summary>
        public enum MeteorSubType
        {
            None,
            Normal,
            BP,
            Coin,
            Ability,
            Goods,
            Ball,
            Bomb,

            // Boss
            Boss = 101,
            BossFever = 102,

            // 特別ミッション（フィーバー進化後）
            SpecialBoss = 201,
            SpecialBossFever = 202,
        }

        [JsonProperty("life")]
        public int life;

        [JsonProperty("bonus_points")]
        public List<int> bonusPoints;

        [JsonProperty("coins")]
        public List<int> coins;

        [JsonProperty("abilities")]
        public List<int> abilities;

        [JsonProperty("balls")]
        public List<int> balls;

        #region 互換用
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion
    }
}
