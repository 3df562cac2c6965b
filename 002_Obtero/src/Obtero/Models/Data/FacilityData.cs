/*
 * Master-data row for an in-game facility, read from JSON; abilityType gives the ability it
 * raises, and its per-level rows point back to this id.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>ゲーム内の施設のマスタ</summary>
    [Serializable]
    public class FacilityData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        /// <summary>名前</summary>
        [JsonProperty("name")]
        public string name;

        /// <summary>施設が上げる能力</summary>
        [JsonProperty("ability_type")]
        public Const.AbilityType abilityType;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
    }
}
