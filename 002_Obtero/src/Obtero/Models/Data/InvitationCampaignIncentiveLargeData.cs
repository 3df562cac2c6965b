/*
 * Incentive reward of an invitation campaign, built on the minimum record that holds only a long
 * id. It adds product type, number, amount and parameters as virtual properties for ProductEntity,
 * plus the campaign id and a count. Merge copies just the id from a minimum record, so the product
 * fields and count keep whatever this object already held.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class InvitationCampaignIncentiveLargeData :
        InvitationCampaignIncentiveMinimumData,
        ProductEntity
    {
        private Const.ProductType _productType;

        [JsonProperty("product_type")]
        public virtual Const.ProductType productType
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
        public virtual int productNumber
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
        public virtual int amount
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

        private ProductParameters _productParameters;

        [JsonProperty("product_parameters")]
        public virtual ProductParameters productParameters
        {
            get
            {
                return this._productParameters;
            }
            set
            {
                this._productParameters = value;
            }
        }

        /// <summary>
        /// The key keeps the spelling invitation_campaing_id; the member name can change, but the
        /// key string must match the incoming JSON for the value to be read.
        /// </summary>
        [JsonProperty("invitation_campaing_id")] public int invitationCampaingId;
        [JsonProperty("count")] public int count;

        public virtual void Merge(InvitationCampaignIncentiveMinimumData data)
        {
            this.id = data.id;
        }
    }
}
