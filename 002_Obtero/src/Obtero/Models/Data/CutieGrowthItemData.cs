/*
 * An item that changes a cutie's vitality, intelligence, charm and love, each as a level effect
 * and as a gauge effect. It also carries a wait time and bad condition odds on top of the ItemBase
 * fields. GetGaugeEffect and GetLevelEffect map an ability type to its field, and GetEffect folds
 * the two into one number. GetAbilityType and isDownParamItem build on these to pick the item's
 * main ability and to tell whether it raises nothing.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;
    using Obtero.Common;

    [Serializable]
    public class CutieGrowthItemData : ItemBase, CutieItemEntity
    {
        /// <summary>
        /// Bit flags of 1, 2, 4 and 8, so Vitality with Charm is 5.
        /// </summary>
        [Flags]
        public enum GrowthAbilityType
        {
            None = 0,
            Vitality = 1 << 0,
            Intelligence = 1 << 1,
            Charm = 1 << 2,
            Love = 1 << 3,
        }

        [JsonProperty("growth_ability_type")]
        public GrowthAbilityType growthAbilityType;
        [JsonProperty("vitality_effect")]
        public int vitalityEffect;
        [JsonProperty("intelligence_effect")]
        public int intelligenceEffect;
        [JsonProperty("charm_effect")]
        public int charmEffect;
        [JsonProperty("love_effect")]
        public int loveEffect;
        [JsonProperty("vitality_gauge_effect")]
        public int vitalityGaugeEffect;
        [JsonProperty("intelligence_gauge_effect")]
        public int intelligenceGaugeEffect;
        [JsonProperty("charm_gauge_effect")]
        public int charmGaugeEffect;
        [JsonProperty("love_gauge_effect")]
        public int loveGaugeEffect;
        [JsonProperty("wait_seconds")]
        public int waitSeconds;
        [JsonProperty("bad_condition_odds")]
        public int badConditionOdds;
        [JsonProperty("image_number")]
        public int imageNumber;

        /// <summary>
        /// Integer division drops the remainder: 150 seconds gives 2 and 59 gives 0.
        /// </summary>
        public int GetWaitMinute()
        {
            return this.waitSeconds / 60;
        }

        public int GetItemId()
        {
            return this.id;
        }

        public string GetName()
        {
            return this.name;
        }

        public string GetShortExplanation()
        {
            return this.shortExplanation;
        }

        public string GetExplanation()
        {
            return this.explanation;
        }

        public int GetSaleCoin()
        {
            return this.saleCoin;
        }

        /// <summary>
        /// Picks the non-Love ability with the largest absolute gauge effect. Because the test is
        /// strict, a tie keeps the earlier type in Enum.GetValues order. Since the search starts
        /// from 0, a zero effect is never chosen. If every non-Love gauge is zero, the type stays
        /// Love and the second pass repeats the search over level effects; if that also finds
        /// nothing, Love is returned. Example: gauge vitality -30 and intelligence 20 give
        /// Vitality.
        /// </summary>
        public Const.CutieAbilityType GetAbilityType()
        {
            int effect = 0;
            Const.CutieAbilityType type = Const.CutieAbilityType.Love;
            var types = Enum.GetValues(typeof(Const.CutieAbilityType));
            foreach (Const.CutieAbilityType abilityType in types) {
                if (abilityType == Const.CutieAbilityType.Love) continue;
                if (Math.Abs(this.GetGaugeEffect(abilityType)) > effect) {
                    effect = Math.Abs(this.GetGaugeEffect(abilityType));
                    type = abilityType;
                }
            }
            // 激励触媒であれば、レベルとして持っている能力のうち、いずれかを取得する
            if (type == Const.CutieAbilityType.Love) {
                effect = 0;
                foreach (Const.CutieAbilityType abilityType in types) {
                    if (abilityType == Const.CutieAbilityType.Love) continue;
                    if (Math.Abs(this.GetLevelEffect(abilityType)) > effect) {
                        effect = Math.Abs(this.GetLevelEffect(abilityType));
                        type = abilityType;
                    }
                }
            }
            return type;
        }

        /// <summary>
        /// True when no ability type, Love included, has a positive GetEffect, so an item whose
        /// effects are all zero also counts. Level 0 with gauge -5 gives -5 and counts as a down
        /// item; level 0 with gauge 5 does not.
        /// </summary>
        public bool isDownParamItem
        {
            get {
                var types = Enum.GetValues(typeof(Const.CutieAbilityType));
                foreach (Const.CutieAbilityType abilityType in types) {
                    if (this.GetEffect(abilityType) > 0) {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// A level point weighs as much as 1000 gauge points, so the level decides the sign unless
        /// the gauge is 1000 or more in size. Level 1 with gauge -200 gives 800; level -1 with
        /// gauge 500 gives -500.
        /// </summary>
        public int GetEffect(Const.CutieAbilityType abilityType)
        {
            return this.GetLevelEffect(abilityType) * 1000 + this.GetGaugeEffect(abilityType);
        }

        /// <summary>
        /// Types not listed give 0.
        /// </summary>
        public int GetGaugeEffect(Const.CutieAbilityType abilityType)
        {
            switch (abilityType) {
                case Const.CutieAbilityType.Vitality:          return this.vitalityGaugeEffect;
                case Const.CutieAbilityType.Intelligence:      return this.intelligenceGaugeEffect;
                case Const.CutieAbilityType.Charm:             return this.charmGaugeEffect;
                case Const.CutieAbilityType.Love:              return this.loveGaugeEffect;
            }
            return 0;
        }

        /// <summary>
        /// Same mapping as GetGaugeEffect but over the level fields; types not listed give 0.
        /// </summary>
        public int GetLevelEffect(Const.CutieAbilityType abilityType)
        {
            switch (abilityType) {
                case Const.CutieAbilityType.Vitality:     return this.vitalityEffect;
                case Const.CutieAbilityType.Intelligence: return this.intelligenceEffect;
                case Const.CutieAbilityType.Charm:        return this.charmEffect;
                case Const.CutieAbilityType.Love:         return this.loveEffect;
            }
            return 0;
        }

        /// <summary>
        /// Copies the ten ItemBase fields from data and keeps every growth field and imageNumber. A
        /// null data throws.
        /// </summary>
        public virtual void Merge(ItemBase data)
        {
            id = data.id;
            name = data.name;
            type = data.type;
            shortExplanation = data.shortExplanation;
            explanation = data.explanation;
            expiredAt = data.expiredAt;
            canRecycle = data.canRecycle;
            recycleCoin = data.recycleCoin;
            recycleSaleCoin = data.recycleSaleCoin;
            saleCoin = data.saleCoin;
        }
    }
}
