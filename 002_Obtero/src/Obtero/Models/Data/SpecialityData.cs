/*
 * Master record for a cutie speciality. It holds a level and a min and max value for each of four
 * abilities. GetMinValue and GetMaxValue pick the pair that matches an ability type.
 * GetNextLevelData finds the series through this speciality's id, then loads each member of that
 * series from MasterDataManager to find the entry one level higher.
 */
#region

using Obtero.Common;
using Newtonsoft.Json;
using System.Collections.Generic;

#endregion

namespace Obtero.Models.Data
{
    /// <summary>
    /// キューティーのスペシャリティのマスタ。能力値ごとに、効果が出る範囲（最小〜最大）を持つ。
    /// </summary>
    [System.Serializable]
    public class SpecialityData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("name")]
        public string name;

        [JsonProperty("level")]
        public int level;

        [JsonProperty("cutie_ability_type")]
        public Const.CutieAbilityType cutieAbilityType;

        [JsonProperty("skill_book_series_ids")]
        public List<int> skillBookSeriesIds;

        [JsonProperty("min_vitality")]
        public int minVitality;

        [JsonProperty("max_vitality")]
        public int maxVitality;

        [JsonProperty("min_intelligence")]
        public int minIntelligence;

        [JsonProperty("max_intelligence")]
        public int maxIntelligence;

        [JsonProperty("min_charm")]
        public int minCharm;

        [JsonProperty("max_charm")]
        public int maxCharm;

        [JsonProperty("min_love")]
        public int minLove;

        [JsonProperty("max_love")]
        public int maxLove;

        public SpecialityData()
        {
        }

        [JsonProperty("id")]
        public virtual int id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string GetName()
        {
            return name;
        }

        public int GetMinValue(Const.CutieAbilityType abilityType)
        {
            // Vitality, intelligence and charm each have their own case. Any other type, love
            // included, falls through to the love value. For example, GetMinValue(Charm) returns
            // minCharm.
            switch (abilityType)
            {
                case Const.CutieAbilityType.Vitality:
                    return minVitality;
                case Const.CutieAbilityType.Intelligence:
                    return minIntelligence;
                case Const.CutieAbilityType.Charm:
                    return minCharm;
                default:
                    return minLove;
            }
        }

        public int GetMaxValue(Const.CutieAbilityType abilityType)
        {
            // Uses the same mapping as GetMinValue. Any type not listed explicitly returns
            // maxLove.
            switch (abilityType)
            {
                case Const.CutieAbilityType.Vitality:
                    return maxVitality;
                case Const.CutieAbilityType.Intelligence:
                    return maxIntelligence;
                case Const.CutieAbilityType.Charm:
                    return maxCharm;
                default:
                    return maxLove;
            }
        }

        /// <summary>
        /// The series that lists this speciality's id, or null.
        /// </summary>
        public SpecialitySeriesData GetSeriesData()
        {
            return MasterDataManager.GetCutieSpecialitySeries(id);
        }

        /// <summary>
        /// The speciality of the same series one level up, or null at the top.
        /// </summary>
        public SpecialityData GetNextLevelData()
        {
            SpecialitySeriesData series = GetSeriesData();
            // Without a series or its id list there is no next level. This check runs before the
            // loop touches the ids.
            if (series == null || series.specialityIds == null)
            {
                return null;
            }
            // Walks the series' ids in list order and returns the first member whose level is
            // exactly one higher. From level 2 it returns the first member at level 3, skipping
            // ids that master data lacks. If two members sit at level 3, list order decides which
            // one is returned.
            foreach (int specialityId in series.specialityIds)
            {
                SpecialityData speciality = MasterDataManager.GetCutieSpeciality(specialityId);
                if (speciality != null && speciality.level == level + 1)
                {
                    return speciality;
                }
            }
            return null;
        }
    }
}
