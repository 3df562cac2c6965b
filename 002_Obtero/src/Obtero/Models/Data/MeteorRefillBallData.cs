/*
 * Describes one ball refill option for an event: its refill type, amount, bonus count and physical
 * cost.
 */
using System;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MeteorRefillBallData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("event_id")]
        public int eventId;

        /// <summary>
        /// refillType is kept as a plain int, so compare it by casting to this enum. No member is
        /// 0, the value the field has when the key is absent.
        /// </summary>
        public enum RefillType
        {
            Normal = 1,
            Cheer = 2,
        }

        [JsonProperty("refill_type")]
        public int refillType;

        [JsonProperty("amount")]
        public int amount;

        [JsonProperty("bonus_count")]
        public int bonusCount;

        [JsonProperty("need_physical")]
        public int needPhysical;

        #region 互換用

        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }

        #endregion
    }
}
