/*
 * Describes one droppable product for a meteor of an event, with a grade and a weight. The product
 * type, number, amount and parameters are virtual properties over private fields, next to the
 * ProductEntity interface this class declares. The event id, meteor id, grade and weight are plain
 * public fields.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MeteorDropItemData : AbstractEntity, IdentifiableEntity, ProductEntity
    {
        /// <summary>
        /// Backing fields for the virtual properties in the region below; JSON values reach them
        /// only through those property setters.
        /// </summary>
        private int _id;
        private Const.ProductType _productType;
        private int _productNumber;
        private int _amount;
        private ProductParameters _productParameters;

        [JsonProperty("event_id")]
        public int eventId;

        [JsonProperty("meteor_id")]
        public int meteorId;

        [JsonProperty("grade")]
        public int grade;

        [JsonProperty("weight")]
        public int weight;

        #region 互換用
        /// <summary>
        /// The id is an int, as IdentifiableEntity is declared here, not the long used by
        /// IdentifiableLongEntity records.
        /// </summary>
        [JsonProperty("id")]
        public virtual int id {
            get { return _id; }
            set { _id = value; }
        }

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
        #endregion

    }
}
