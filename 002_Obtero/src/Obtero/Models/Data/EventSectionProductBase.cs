using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Base of the rewards listed under an event section.
	/// </summary>
	[Serializable]
	public abstract class EventSectionProductBase : AbstractEntity, IdentifiableEntity, ProductEntity
	{
		[JsonProperty("id")]
		public virtual int id { get; set; }

		[JsonProperty("product_type")]
		public virtual Const.ProductType productType { get; set; }

		[JsonProperty("product_number")]
		public virtual int productNumber { get; set; }

		[JsonProperty("amount")]
		public virtual int amount { get; set; }

		[JsonProperty("product_parameters")]
		public virtual ProductParameters productParameters { get; set; }

		/// <summary>The id of the section the reward belongs to.</summary>
		public abstract int GetSectionId();
	}
}
