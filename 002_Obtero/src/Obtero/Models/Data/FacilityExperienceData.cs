using Newtonsoft.Json;
using System;

namespace Obtero.Models.Data
{
	/// <summary>Experience a facility gained in a practice, sent when the practice completes.</summary>
	[Serializable]
	public class FacilityExperienceData : AbstractEntity
	{
		[JsonProperty("experience_point")]
		public int experiencePoint;

		[JsonProperty("user_facility_id")]
		public long userFacilityId;
	}
}
