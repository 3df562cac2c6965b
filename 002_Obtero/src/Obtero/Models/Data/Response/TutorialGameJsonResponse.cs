/*
 * Bundles the sub-responses for a tutorial game, each under its own JSON key, and is marked
 * IExportable. Every field is a reference type and stays null when its key is missing.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TutorialGameJsonResponse : AbstractEntity, IExportable
	{
		#region TutorialGameJsonResponse_1

		/// <summary>
		/// Each of the nine keys maps to a separate response type, so one payload fills all the
		/// game sections at once.
		/// </summary>
		[JsonProperty("game_playing_info")]
		
		public GamePlayingInfoResponse gamePlayingInfo = default(GamePlayingInfoResponse);
		#endregion

		#region TutorialGameJsonResponse_2

		[JsonProperty("game_dt_yell")]
		
		public GameYellResponse gameDtYell = default(GameYellResponse);
		#endregion

		#region TutorialGameJsonResponse_3

		[JsonProperty("game_innings")]
		
		public GameInningsResponse gameInnings = default(GameInningsResponse);
		#endregion

		#region TutorialGameJsonResponse_4

		[JsonProperty("game_list")]
		
		public GameListResponse gameList = default(GameListResponse);
		#endregion

		#region TutorialGameJsonResponse_5

		[JsonProperty("game_teams")]
		
		public GameTeamsResponse gameTeams = default(GameTeamsResponse);
		#endregion

		#region TutorialGameJsonResponse_6

		[JsonProperty("game_set_skill")]
		
		public GameSetSkillResponse gameSetSkill = default(GameSetSkillResponse);
		#endregion

		#region TutorialGameJsonResponse_7

		[JsonProperty("game_dt_update")]
		
		public GameDTUpdateResponse gameDtUpdate = default(GameDTUpdateResponse);
		#endregion

		#region TutorialGameJsonResponse_8

		[JsonProperty("game_footer_info")]
		
		public FooterInfoResponse gameFooterInfo = default(FooterInfoResponse);
		#endregion

		#region TutorialGameJsonResponse_9

		[JsonProperty("story_info")]
		
		public TutorialFirstGameStoryInfoData storyInfo = default(TutorialFirstGameStoryInfoData);
		#endregion
	}
}
