/*
 * Extends a normal player with pair-training extras read from JSON: equipped item, friendship,
 * ability gauge percent and team.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class PairTrainingPlayerData : PlayerNormalData, EquippedPlayerEntity {
        [JsonProperty("equipped_item")]
        public virtual EquippedItemData equippedItem
        {
            get
            {
                return _equippedItem;
            }
            set
            {
                this._equippedItem = value;
            }
        }
        private EquippedItemData _equippedItem;

        [JsonProperty("user_name")]
        [Obsolete]
        public string userName;

        [JsonProperty("friendship")]
        public int friendship;

        [JsonProperty("ability_gauge_percent")]
        public int abilityGaugePercent;

        [JsonProperty("team")]
        public TeamMinimumData team;

        public PairTrainingPlayerData()
        {
        }

        /// <summary>
        /// Copies the twelve PlayerNormalData fields (the nine minimum fields plus rank,
        /// positionType and growthLockLeagueId) onto this object, so refreshing from a normal
        /// record keeps equippedItem, friendship, abilityGaugePercent, team and userName. This
        /// overloads rather than overrides PlayerNormalData.Merge(PlayerMinimumData), since the
        /// parameter type differs.
        /// </summary>
        public virtual void Merge(PlayerNormalData data)
        {
            this.id = data.id;
            // Written through the raw weatherAttribute property, so the value is copied without
            // the adjustment playerWeatherAttribute applies.
            this.weatherAttribute = data.weatherAttribute;
            this.userId = data.userId;
            this.avatarId = data.avatarId;
            this.syllable = data.syllable;
            this.name = data.name;
            this.maxStamina = data.maxStamina;
            this.stamina = data.stamina;
            this.maxScale = data.maxScale;
            this.rank = data.rank;
            this.positionType = data.positionType;
            this.growthLockLeagueId = data.growthLockLeagueId;
        }
    }
}
