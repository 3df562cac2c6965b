using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	/// <summary>
	/// Stamina after reviving, with the time it was last recalculated.
	/// </summary>
	[Serializable]
	public class DungeonReviveResponse : AbstractEntity
	{
		[JsonProperty("current_physical")]
		public int currentPhysical;

		/// <summary>
		/// Server timestamp read through DateTimeConverter.
		/// </summary>
		[JsonProperty("physical_updated_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime physicalUpdatedAt;
	}
}
