/*
 * Returns billing_id as a string, stored in a field of the same snake_case name.
 */
using System;
using Obtero.Models.Data.Response;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class PurchaseServerIDResponse : AbstractEntity {
		
		[JsonProperty("billing_id")]
		public string billing_id;
		
	}
}
