using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	/// <summary>
	/// Stamina after starting, plus its update time for local regeneration.
	/// </summary>
	[Serializable]
	public class DungeonStartResponse : AbstractEntity
	{
		[JsonProperty("current_physical")]
		public int currentPhysical;

		/// <summary>
		/// Parsed with DateTimeConverter.
		/// </summary>
		[JsonProperty("physical_updated_at")]
		[JsonConverter(typeof(DateTimeConverter))]
		public DateTime physicalUpdatedAt;
	}
}
