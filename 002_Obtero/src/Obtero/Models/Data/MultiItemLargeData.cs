/*
 * Describes one entry of a shop multi-item bundle: an amount plus nullable ids for the kind of
 * item it holds.
 */
using System;
using Newtonsoft.Json;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MultiItemLargeData : AbstractEntity, IdentifiableEntity
    {
        private int _id;

        [JsonProperty("shop_multi_item_id")]
        public int shopMultiItemId;

        /// <summary>
        /// Nullable, so an absent or null key stays null instead of becoming 0.
        /// </summary>
        [JsonProperty("item_id")]
        public int? itemId;

        /// <summary>
        /// Obsolete only raises compiler warnings where the field is used; Newtonsoft still reads
        /// and writes game_item_id.
        /// </summary>
        [Obsolete]
        [JsonProperty("game_item_id")]
        public int? gameItemId;

        [JsonProperty("cutie_growth_item_id")]
        public int? cutieGrowthItemId;

        [JsonProperty("cutie_cure_item_id")]
        public int? cutieCureItemId;

        [JsonProperty("cutie_utility_item_id")]
        public int? cutieUtilityItemId;

        [JsonProperty("avatar_id")]
        public int? avatarId;

        [JsonProperty("amount")]
        public int amount;

        #region 互換用
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }
        #endregion
    }
}
