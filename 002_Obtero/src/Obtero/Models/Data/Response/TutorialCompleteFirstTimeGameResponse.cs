/*
 * Holds the tutorial phase object returned after the first game is completed.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TutorialCompleteFirstTimeGameResponse : AbstractEntity
	{
		#region TutorialCompleteFirstTimeGameResponse_1

		[JsonProperty("user_tutorial_phase")]
		
		public UserTutorialPhaseLargeData userTutorialPhase = default(UserTutorialPhaseLargeData);
		#endregion
	}
}
