/*
 * Describes one award given for a mission, identified by an int id and linked to the mission by
 * missionId. Its product type, number, amount and parameters are virtual properties over private
 * fields, and the class declares ProductEntity, so MissionInfoData can return an award as a
 * ProductEntity.
 */
using System;
using Newtonsoft.Json;
using Obtero.Common;


namespace Obtero.Models.Data
{
    [Serializable]
    public class MissionAwardLargeData : AbstractEntity, IdentifiableEntity, ProductEntity
    {
        /// <summary>
        /// Backing fields; Newtonsoft reaches them only through the JsonProperty-marked properties
        /// below, so an override of any property also sees deserialized values.
        /// </summary>
        private int _id;
        private Const.ProductType _productType;
        private int _productNumber;
        private int _amount;
        private ProductParameters _productParameters;

        [JsonProperty("mission_id")]
        public int missionId;

        #region 互換用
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
