/*
 * Maps one reward shown under an event explanation section, linked by eventExplanationSectionId.
 * Unlike the award section products, it implements ProductEntity directly. So id, product type,
 * number, amount and parameters are each a virtual property over their own private field, not
 * members inherited from EventSectionProductBase.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data;

namespace Obtero.Models.Data
{
    /// <summary>イベント補足説明セクション報酬マスタ</summary>
    [Serializable]
    public class EventExplanationSectionProductLargeData : AbstractEntity, IdentifiableEntity, ProductEntity
    {
        /// <summary>
        /// Each property reads and writes only its own field, with no validation. amount and
        /// productNumber stay 0 until JSON or a setter assigns them.
        /// </summary>
        private int _id;
        private Const.ProductType _productType;
        private int _productNumber;
        private int _amount;
        private ProductParameters _productParameters;
        /// <summary>イベント補足説明セクションID</summary>
        [JsonProperty("event_explanation_section_id")]
        public int eventExplanationSectionId;

        /// <summary>ID</summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>報酬種別</summary>
        [JsonProperty("product_type")]
        public virtual Const.ProductType productType {
            get { return _productType; }
            set { _productType = value; }
        }

        /// <summary>報酬番号</summary>
        [JsonProperty("product_number")]
        public virtual int productNumber {
            get { return _productNumber; }
            set { _productNumber = value; }
        }

        /// <summary>数量</summary>
        [JsonProperty("amount")]
        public virtual int amount {
            get { return _amount; }
            set { _amount = value; }
        }

        /// <summary>報酬パラメータ</summary>
        [JsonProperty("product_parameters")]
        public virtual ProductParameters productParameters {
            get { return _productParameters; }
            set { _productParameters = value; }
        }
    }
}
