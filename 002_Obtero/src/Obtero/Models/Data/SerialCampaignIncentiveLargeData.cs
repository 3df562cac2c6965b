/*
 * Describes one reward attached to a serial campaign: the owning campaign id plus the product
 * type, number, amount and parameters to grant. A display name is derived on demand by handing the
 * whole object to ProductExt.GetProductName rather than being stored.
 */
using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data {
	[Serializable]
	public class SerialCampaignIncentiveLargeData: AbstractEntity, IdentifiableEntity, ProductEntity
	{
        public SerialCampaignIncentiveLargeData() { }

        [JsonProperty("id")]
        public virtual int id
        {
            get { return _id; }
            set { _id = value; }
        }
        private int _id;
        [JsonProperty("serial_campaign_id")]
        public int serialCampaignId;
        [JsonProperty("product_type")]
        public virtual Const.ProductType productType
        {
            get { return _productType; }
            set { _productType = value; }
        }
        private Const.ProductType _productType;
        [JsonProperty("product_number")]
        public virtual int productNumber
        {
            get { return _productNumber; }
            set { _productNumber = value; }
        }
        private int _productNumber;
        [JsonProperty("amount")]
        public virtual int amount
        {
            get { return _amount; }
            set { _amount = value; }
        }
        private int _amount;
        [JsonProperty("product_parameters")]
        public virtual ProductParameters productParameters {
			get { return _productParameters; }
			set { _productParameters = value; }
		}
		private ProductParameters _productParameters;
        
        /// <summary>
        /// Has no setter or backing field. Each read calls ProductExt.GetProductName with this
        /// object, so nothing is cached between reads.
        /// </summary>
        public string incentiveName
        {
            get { return ProductExt.GetProductName(this); }
        }
	}
}
