/*
 * Holds the master record of a cutie, read from JSON: series, league, animation type, original and
 * upper vitality, intelligence and charm, growth type ids, speciality ids and a display condition.
 * The helper members turn animationType into animation name suffixes and map an ability type to
 * its original value. They also build and cache a CutieAvatarAnimationData on first use, and
 * derive isAwakening from cutieSeries and id.
 */
namespace Obtero.Models.Data
{
    using System;
    using UnityEngine;
    using Newtonsoft.Json;
    using System.Collections.Generic;

    [Serializable]
    public class CutieData : AbstractEntity, IdentifiableEntity
    {
        /// <summary>
        /// Low, High and Boyish take 1, 2 and 3 by implicit numbering.
        /// </summary>
        public enum CutieAnimationType
        {
            None = 0,
            Low,
            High,
            Boyish
        }

        public enum CutieDisplayConditionType
        {
            None = 0,
            NeedUnlockData = 1,
        }

        /// <summary>
        /// Stays null until avatarAnimationData is first read.
        /// </summary>
        private CutieAvatarAnimationData _avatarAnimationData = null;
        private int _id;

        [JsonProperty("id")]
        public virtual int id { get { return this._id; } set { this._id = value; } }

        [JsonProperty("cutie_series")]
        public int cutieSeries;
        [JsonProperty("league_id")]
        public int leagueId;
        [JsonProperty("animation_type")]
        public CutieAnimationType animationType;
        [JsonProperty("name")]
        public string name;
        [JsonProperty("explanation")]
        public string explanation;
        [JsonProperty("original_vitality")]
        public int originalVitality;
        [JsonProperty("original_intelligence")]
        public int originalIntelligence;
        [JsonProperty("original_charm")]
        public int originalCharm;
        [JsonProperty("upper_vitality")]
        public int upperVitality;
        [JsonProperty("upper_intelligence")]
        public int upperIntelligence;
        [JsonProperty("upper_charm")]
        public int upperCharm;
        [JsonProperty("vitality_growth_type_id")]
        public int vitalityGrowthTypeId;
        [JsonProperty("intelligence_growth_type_id")]
        public int intelligenceGrowthTypeId;
        [JsonProperty("charm_growth_type_id")]
        public int charmGrowthTypeId;
        [JsonProperty("sort_order")]
        public int sortOrder;
        [JsonProperty("original_speciality_ids")]
        public List<int> originalSpecialityIds;
        [JsonProperty("display_condition_type")]
        public CutieDisplayConditionType displayConditionType;

        [JsonProperty("complexion")]
        public int complexion;

        /// <summary>
        /// None gives an empty string. Every other value gives the enum's ToString text, such as
        /// "High", or digits such as "7" for an unnamed number.
        /// </summary>
        public string GetAnimationSuffix()
        {
            switch (this.animationType) {
                case CutieAnimationType.None:
                    return string.Empty;
                case CutieAnimationType.Low:
                case CutieAnimationType.High:
                case CutieAnimationType.Boyish:
                default:
                    return this.animationType.ToString();
            }
        }

        /// <summary>
        /// High gives "JoyHigh", while None gives just "Joy".
        /// </summary>
        public string JoyAnimation()
        {
            return "Joy" + this.GetAnimationSuffix();
        }

        /// <summary>
        /// Created once from this cutie and then reused. It copies id at creation, so a later
        /// change to id is not reflected.
        /// </summary>
        public CutieAvatarAnimationData avatarAnimationData { get {
                if (this._avatarAnimationData == null) {
                    this._avatarAnimationData = new CutieAvatarAnimationData(this);
                }
                return this._avatarAnimationData;
            } }

        public int GetOriginalAbilityValue(Const.CutieAbilityType abilityType)
        {
            switch (abilityType) {
                case Const.CutieAbilityType.Vitality:      return this.originalVitality;
                case Const.CutieAbilityType.Intelligence:  return this.originalIntelligence;
                case Const.CutieAbilityType.Charm:         return this.originalCharm;
            }
            // Any other type, Love included, falls through to 1.
            return 1;
        }

        public bool IsBoy()
        {
            return this.animationType == CutieAnimationType.Boyish;
        }

        /// <summary>
        /// True only when cutieSeries is nonzero and differs from id. Id 105 with series 100 gives
        /// true; id 100 with series 100, or any id with series 0, gives false.
        /// </summary>
        public bool isAwakening { get { return !(cutieSeries == 0) && !(this.id == cutieSeries); } }
    }
}
