/*
 * Describes one product granted by a cumulative login bonus: its product type, product number,
 * amount and parameters. Each is mapped from JSON through a virtual property that reads and writes
 * a private backing field. CumulativeLoginBonusProductLargeData holds two of these, and the
 * section subclass copies them with Merge.
 */
namespace Obtero.Models.Data
{
    using System;
    using Newtonsoft.Json;

    [Serializable]
    public class CumulativeLoginBonusProductBase : AbstractEntity, ProductEntity
    {
        /// <summary>
        /// Backing fields for the four virtual properties below; JSON reaches them only through
        /// those properties.
        /// </summary>
        private Const.ProductType _productType;
        private int _productNumber;
        private int _amount;
        private ProductParameters _productParameters;

        [JsonProperty("product_type")]
        public virtual Const.ProductType productType { get { return this._productType; } set { this._productType = value; } }

        [JsonProperty("product_number")]
        public virtual int productNumber { get { return this._productNumber; } set { this._productNumber = value; } }

        [JsonProperty("amount")]
        public virtual int amount { get { return this._amount; } set { this._amount = value; } }

        [JsonProperty("product_parameters")]
        public virtual ProductParameters productParameters { get { return this._productParameters; } set { this._productParameters = value; } }
    }
}
