/*
 * An item that acts on a cutie condition. It adds a target condition type, success odds and an
 * image number to the inherited ItemBase fields. The CutieItemEntity getters expose the base
 * fields, and Merge fills them from another ItemBase.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;

    [Serializable]
    public class CutieCureItemData : ItemBase, CutieItemEntity
    {
        [JsonProperty("target_condition_type")]
        public Const.CutieConditionType targetConditionType;
        [JsonProperty("success_odds")]
        public int successOdds;
        [JsonProperty("image_number")]
        public int imageNumber;

        /// <summary>
        /// Each of these getters returns the inherited ItemBase field as it is, with no conversion.
        /// </summary>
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
        /// Copies the ten ItemBase fields from data onto this item and leaves targetConditionType,
        /// successOdds and imageNumber unchanged. A null data throws.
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
