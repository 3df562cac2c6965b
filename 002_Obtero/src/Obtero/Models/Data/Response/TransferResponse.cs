/*
 * Holds the one string under the "token" JSON key, or null.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TransferResponse : AbstractEntity
	{
		#region TransferResponse_1

		[JsonProperty("token")]
		
		public string token = default(string);
		#endregion
	}
}
