/*
 * Holds the team joined and the tutorial phase, each null if its key is missing.
 */
using System;
using Newtonsoft.Json;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Response
{
	[Serializable]
	public class JoinFirstTeamResponse : AbstractEntity {
		
		[JsonProperty("team")]
		public TeamLargeData team;
		
		[JsonProperty("user_tutorial_phase")]
		public UserTutorialPhaseLargeData userTutorialPhase;
		
	}
}
