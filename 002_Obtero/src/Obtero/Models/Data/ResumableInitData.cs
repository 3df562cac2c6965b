/*
 * Extends StateInitialData with an expiry time.
 */
namespace Obtero.Models.Data
{
	using System;
	using Newtonsoft.Json;
	using Obtero.Models.Data.Response;
	
	public class ResumableInitData : StateInitialData
	{
		#region ResumableInitData_1

		/// <summary>
		/// There is no JsonProperty here, so Newtonsoft uses the member name "expiredAt" as the
		/// key; the converter still applies.
		/// </summary>
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime expiredAt = default(DateTime);
		#endregion
	}
}
