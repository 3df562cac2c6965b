/*
 * A cutie item that adds only an image number to ItemBase. The CutieItemEntity getters expose the
 * base fields, and Merge fills them from another ItemBase.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;

    [Serializable]
    public class CutieUtilityItemData : ItemBase, CutieItemEntity
    {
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
        /// Copies the ten ItemBase fields from data and leaves imageNumber unchanged. A null data
        /// throws.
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
