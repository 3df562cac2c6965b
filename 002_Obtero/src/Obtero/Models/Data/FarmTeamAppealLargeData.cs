using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Obtero.Models.Data
{
	/// <summary>The farm appeal with the questionnaire answers it was registered with.</summary>
	[Serializable]
	public class FarmTeamAppealLargeData : FarmTeamAppealNormalData
	{
		[JsonProperty("answer_ids")]
		public List<int> answerIds;
	}
}
