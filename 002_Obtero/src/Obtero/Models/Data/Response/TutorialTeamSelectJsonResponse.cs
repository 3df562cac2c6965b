/*
 * Holds the story info object under "story_info" for the team select tutorial.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TutorialTeamSelectJsonResponse : AbstractEntity
	{
		#region TutorialTeamSelectJsonResponse_1

		[JsonProperty("story_info")]
		
		public TutorialTeamSelectStoryInfoData storyInfo = default(TutorialTeamSelectStoryInfoData);
		#endregion
	}
}
