/*
 * Holds the story info object under "story_info" for the extension tutorial.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TutorialExtensionJsonResponse : AbstractEntity
	{
		#region TutorialExtensionJsonResponse_1

		[JsonProperty("story_info")]
		
		public TutorialExtensionStoryInfoData storyInfo = default(TutorialExtensionStoryInfoData);
		#endregion
	}
}
