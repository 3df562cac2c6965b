/*
 * One product inside an in-app purchase package: product type, product number, amount, position
 * type, grant day and product parameters. Merge copies type, number, amount and parameters from
 * another instance and leaves positionType and grant_day as they were.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class IAPProductData : AbstractEntity
    {
        private Const.ProductType _productType;

        [JsonProperty("product_type")]
        public Const.ProductType productType
        {
            get
            {
                return this._productType;
            }
            set
            {
                this._productType = value;
            }
        }

        private int _productNumber;

        [JsonProperty("product_number")]
        public int productNumber
        {
            get
            {
                return this._productNumber;
            }
            set
            {
                this._productNumber = value;
            }
        }

        private int _amount;

        [JsonProperty("amount")]
        public int amount
        {
            get
            {
                return this._amount;
            }
            set
            {
                this._amount = value;
            }
        }

        private string _positionType;

        [JsonProperty("position_type")]
        public string positionType
        {
            get
            {
                return this._positionType;
            }
            set
            {
                this._positionType = value;
            }
        }
        /// <summary>
        /// grant_day is a string here, while IAPShopStatusData reads the same JSON key as an int.
        /// </summary>
        [JsonProperty("grant_day")]
        public string grant_day;
        /// <summary>
        /// Unlike the other members, this field has no JsonProperty name.
        /// </summary>
        public ProductParameters productParameters;

        /// <summary>
        /// Only these four members are copied; a null argument throws at the first access.
        /// </summary>
        public virtual void Merge(IAPProductData data)
        {
            this.productType = data.productType;
            this.productNumber = data.productNumber;
            this.amount = data.amount;
            this.productParameters = data.productParameters;
        }
    }
}
