/*
 * Scout-accept reply carrying the TeamLargeData read from team.
 */
using System;
using Newtonsoft.Json;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class FarmScoutAcceptResponse : AbstractEntity
	{
		[JsonProperty("team")]
		public TeamLargeData team;
	}
}
