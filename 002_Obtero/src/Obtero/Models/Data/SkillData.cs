/*
 * Describes a skill deserialized from JSON, with per-phase stamina costs and a usage condition
 * kept as raw JSON. CanUse first checks the skill's player type against the player's fielding
 * position. Only when that passes does it parse abilityCondition into SkillAbilityConditionData
 * and let that decide.
 */
#region

using Newtonsoft.Json;
using System.Collections.Generic;

#endregion

namespace Obtero.Models.Data
{
    [System.Serializable]
    public class SkillData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("action_type")]
        public Const.SkillActionType actionType;

        [JsonProperty("player_type")]
        public Const.SkillPlayerType playerType;

        [JsonProperty("code_id")]
        public int codeId;

        [JsonProperty("name")]
        public string name;

        [JsonProperty("level")]
        public int? level;

        [JsonProperty("effect_text")]
        public string effectText;

        [JsonProperty("situation_text")]
        public string situationText;

        /// <summary>
        /// Kept untyped and parsed on demand by GetSkillAbilityConditionData; null means the skill
        /// has no extra condition.
        /// </summary>
        [JsonProperty("ability_condition")]
        public object abilityCondition;

        [JsonProperty("required_stamina")]
        public List<int> requiredStamina;

        [JsonProperty("effect_type")]
        public Const.SkillEffectType effectType;

        [JsonProperty("series")]
        public int series;

        [JsonProperty("carryover_cost")]
        public int carryoverCost;

        public SkillData()
        {
        }

        [JsonProperty("id")]
        public virtual int id
        {
            get { return _id; }
            set { _id = value; }
        }

        public SkillAbilityConditionData GetSkillAbilityConditionData()
        {
            if (abilityCondition != null)
            {
                // Parses the text from ToString on every call, so each call builds a new object.
                return JsonConvert.DeserializeObject<SkillAbilityConditionData>(abilityCondition.ToString());
            }
            return null;
        }

        public List<int> GetPhaseRequiredStamina()
        {
            return requiredStamina;
        }

        /// <summary>
        /// If the position check fails, the condition is never parsed. A null condition leaves the
        /// position check as the answer.
        /// </summary>
        public bool CanUse(PlayerLargeData playerLargeData)
        {
            bool can_use = playerType.CanUse(playerLargeData.fieldingPositionType);
            if (can_use)
            {
                var data = GetSkillAbilityConditionData();
                if (data != null)
                {
                    return data.CanUse(playerLargeData);
                }
            }
            return can_use;
        }

        /// <summary>
        /// Returns the stamina for a zero-based phase, or -1 when the list is null or the phase is
        /// past its end. For example, with [3, 5], phase 1 gives 5 and phase 2 gives -1.
        /// </summary>
        public int GetRequiredStamina(int phase)
        {
            if (requiredStamina != null)
            {
                if (phase < requiredStamina.Count)
                {
                    return requiredStamina[phase];
                }
            }
            return -1;
        }

        /// <summary>
        /// A null level formats as empty text, so the result is name + " Lv" with no number; level
        /// 3 gives name + " Lv3".
        /// </summary>
        public string skillNameWithLv => name + string.Format(" Lv{0}", level);
    }
}
