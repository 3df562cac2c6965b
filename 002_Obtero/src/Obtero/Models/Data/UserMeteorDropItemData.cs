/*
 * Maps one item dropped from a meteor for a user in an event, with its grade and source meteor id.
 * It also carries the product type, number, amount and parameters describing what was granted.
 * Every member except the plain public fields is a virtual property over a private backing field,
 * and timestamps are parsed by DateTimeConverter.
 */
using System;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
    [Serializable]
    public class UserMeteorDropItemData : AbstractEntity, IdentifiableLongEntity, DateModifiedAuditEntity,
        ProductEntity
    {
        private long _id;
        private DateTime _createdAt;
        private DateTime _updatedAt;
        /// <summary>
        /// Backing fields for the product properties. The attributes sit on the properties, so JSON
        /// reads and writes pass through their getters and setters.
        /// </summary>
        private Const.ProductType _productType;
        private int _productNumber;
        private int _amount;
        private ProductParameters _productParameters;

        public UserMeteorDropItemData()
        {
        }

         [JsonProperty("event_id")]
        public int eventId;

        [JsonProperty("user_id")]
        public long userId;

        [JsonProperty("grade")]
        public int grade;

        [JsonProperty("meteor_id")]
        public int meteorId;

        [JsonProperty("id")]
        public virtual long id
        {
            get { return _id; }
            set { _id = value; }
        }

        [JsonProperty("created_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime createdAt
        {
            get { return _createdAt; }
            set { _createdAt = value; }
        }

        [JsonProperty("updated_at")]
        [JsonConverter(typeof(DateTimeConverter))]
        public virtual DateTime updatedAt
        {
            get { return _updatedAt; }
            set { _updatedAt = value; }
        }

        /// <summary>
        /// productType, productNumber, amount and productParameters together describe the granted
        /// product. Being virtual, they can be overridden by derived classes.
        /// </summary>
        [JsonProperty("product_type")]
        public virtual Const.ProductType productType
        {
            get { return _productType; }
            set { _productType = value; }
        }

        [JsonProperty("product_number")]
        public virtual int productNumber
        {
            get { return _productNumber; }
            set { _productNumber = value; }
        }

        [JsonProperty("amount")]
        public virtual int amount
        {
            get { return _amount; }
            set { _amount = value; }
        }

        [JsonProperty("product_parameters")]
        public virtual ProductParameters productParameters
        {
            get { return _productParameters; }
            set { _productParameters = value; }
        }
    }
}
