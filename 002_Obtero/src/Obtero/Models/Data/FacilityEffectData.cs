/*
 * Master-data row for one level of a facility, linked to FacilityData through facilityId. The name
 * and image grade can differ from level to level. necessaryExperiencePoint is a running total, so
 * 100 at level 2 and 250 at level 3 means 150 more experience between those levels. abilityGauges
 * stays null when the JSON lacks ability_gauges.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    /// <summary>ゲーム内施設のレベルごとの効果のマスタ</summary>
    [Serializable]
    public class FacilityEffectData : AbstractEntity, IdentifiableEntity
    {
        /// <summary>
        /// Backing field behind the virtual id property.
        /// </summary>
        private int _id;

        /// <summary>施設ID</summary>
        [JsonProperty("facility_id")]
        public int facilityId;

        /// <summary>レベル</summary>
        [JsonProperty("level")]
        public int level;

        /// <summary>このレベルでの施設名</summary>
        [JsonProperty("name")]
        public string name;

        /// <summary>このレベルでの施設画像のグレード</summary>
        [JsonProperty("grade")]
        public int grade;

        /// <summary>このレベルになるのに必要な累計経験値</summary>
        [JsonProperty("necessary_experience_point")]
        public int necessaryExperiencePoint;

        /// <summary>このレベルにするのに必要なコイン</summary>
        [JsonProperty("necessary_coin")]
        public int necessaryCoin;

        /// <summary>能力ゲージの値</summary>
        [JsonProperty("ability_gauges")]
        public List<int> abilityGauges;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
    }
}
