/*
 * Holds one speciality of a corps enemy in an event, read from JSON, classified by the Type enum.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;

    [Serializable]
    public class CorpsEnemySpecialityData : AbstractEntity, IdentifiableEntity
    {
        /// <summary>
        /// The ratio and quantity kinds run from 1001 upward, while Boss sits apart at 2001.
        /// Json.NET reads enums from these numbers by default, so they must not be renumbered.
        /// </summary>
        public enum Type
        {
            None = 1001,
            BattlePointRatio = 1002,
            AbilityPointRatio = 1003,
            DropItemQuantity = 1004,
            RarityRatio = 1005,
            BossAppearanceRatio = 1006,
            KnockDownPointRatio = 1007,
            Boss = 2001,
        }

        private int _id;

        [JsonProperty("id")]
        public virtual int id { get { return this._id; } set { this._id = value; } }

        [JsonProperty("event_id")]
        public int eventId;
        [JsonProperty("type")]
        public Type type;
    }
}
