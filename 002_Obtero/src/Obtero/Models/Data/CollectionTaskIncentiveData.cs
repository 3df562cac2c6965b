/*
 * Reward given by a collection task, recording the owning task's id. It exposes product type,
 * number, amount and parameters through virtual properties so that it satisfies ProductEntity.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Obtero.Common;
using Obtero.Models.State;
using Newtonsoft.Json.Linq;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data {
	[System.Serializable]
	public class CollectionTaskIncentiveData : AbstractEntity, IdentifiableEntity, ProductEntity {
		/// <summary>
		/// Private backing fields sit behind the virtual properties, so a subclass can override any
		/// accessor.
		/// </summary>
		int _id;
		Obtero.Const.ProductType _productType;
		int _productNumber;
		int _amount;
		ProductParameters _productParameters;
		[JsonProperty("collection_task_id")]
		public int collectionTaskId;

		public  CollectionTaskIncentiveData() {
		}

		[JsonProperty("id")]
		public virtual int id {
			get { return _id; }
			set { this._id = value; }
		}
		[JsonProperty("product_type")]
		public virtual Obtero.Const.ProductType productType {
			get { return _productType; }
			set { this._productType = value; }
		}
		[JsonProperty("product_number")]
		public virtual int productNumber {
			get { return _productNumber; }
			set { this._productNumber = value; }
		}
		[JsonProperty("amount")]
		public virtual int amount {
			get { return _amount; }
			set { this._amount = value; }
		}
		/// <summary>
		/// Parameters come from a nested JSON object and stay null when product_parameters is
		/// absent.
		/// </summary>
		[JsonProperty("product_parameters")]
		public virtual Obtero.Models.Data.ProductParameters productParameters {
			get { return _productParameters; }
			set { this._productParameters = value; }
		}
	}
}
