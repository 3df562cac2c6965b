/*
 * Extends the normal player record with an equipped item and an obsolete user name. Merge copies
 * twelve listed fields from another PlayerNormalData into this instance.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data {
    [Serializable]
    public class AppealPlayerData : PlayerNormalData, EquippedPlayerEntity {
        private EquippedItemData _equippedItem;

        [Obsolete()]
        [JsonProperty("user_name")]
        public System.String userName;

        public AppealPlayerData() {
        }

        [JsonProperty("equipped_item")]
        public virtual EquippedItemData equippedItem {
            get { return this._equippedItem; }
            set { this._equippedItem = value; }
        }

        /// <summary>
        /// equippedItem and userName are left unchanged, and any PlayerNormalData field not listed
        /// below is not copied.
        /// </summary>
        public virtual void Merge(PlayerNormalData data) {
            this.id = data.id;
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
