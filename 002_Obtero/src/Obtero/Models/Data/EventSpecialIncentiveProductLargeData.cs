/*
 * Master-data row for an event special incentive, filled from JSON by Newtonsoft.Json. Product
 * type, number, amount and parameters sit behind virtual properties backed by private fields,
 * which lets the row serve as a ProductEntity. The earning conditions live in separate rows, one
 * per term. GetIncentiveCondition finds them through MasterDataManager using this row's id and a
 * term number, so id must already be set when it is called.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;

namespace Obtero.Models.Data
{
    /// <summary>イベント特別報酬のマスタ</summary>
    [Serializable]
    public class EventSpecialIncentiveProductLargeData : AbstractEntity, IdentifiableEntity, ProductEntity
    {
        private int _id;
        private Const.ProductType _productType;
        private int _productNumber;
        private int _amount;
        private ProductParameters _productParameters;

        /// <summary>イベントID</summary>
        [JsonProperty("event_id")]
        public int eventId;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Newtonsoft.Json maps the JSON number onto Const.ProductType, and an integer with no
        /// named member still deserializes.
        /// </summary>
        [JsonProperty("product_type")]
        public virtual Const.ProductType productType {
            get { return _productType; }
            set { _productType = value; }
        }

        [JsonProperty("product_number")]
        public virtual int productNumber {
            get { return _productNumber; }
            set { _productNumber = value; }
        }

        [JsonProperty("amount")]
        public virtual int amount {
            get { return _amount; }
            set { _amount = value; }
        }

        [JsonProperty("product_parameters")]
        public virtual ProductParameters productParameters {
            get { return _productParameters; }
            set { _productParameters = value; }
        }

        /// <summary>
        /// The condition of this incentive for the given term, or null.
        /// </summary>
        public EventSpecialIncentiveConditionLargeData GetIncentiveCondition(int termNumber)
        {
            // Nothing is cached here, so every call asks MasterDataManager again.
            return MasterDataManager.GetSpecialIncentiveCondition(id, termNumber);
        }
    }
}
