using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Base of the event reward sections (a heading with the rewards under it).
	/// </summary>
	[Serializable]
	public abstract class EventSectionBase : AbstractEntity, IdentifiableEntity
	{
		[JsonProperty("id")]
		public virtual int id { get; set; }

		[JsonProperty("event_id")]
		public int eventId;

		/// <summary>The points the section asks for; -1 for a section that is not won by points.</summary>
		public virtual long GetPoint()
		{
			return -1;
		}

		public virtual string GetName()
		{
			return string.Empty;
		}
	}
}
