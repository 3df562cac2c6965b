using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>Attributes of a facility square: the user's facility placed on it.</summary>
	[Serializable]
	public class FacilitySquareAttrsData : SquareAttrsBase
	{
		[JsonProperty("user_facility")]
		public UserFacilityLargeData userFacility;
	}
}
