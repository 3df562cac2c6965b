/*
 * Bundles the sub-responses for a tutorial game, each under its own JSON key, and is marked
 * IExportable. It has the same fields and keys as TutorialGameJsonResponse. The one difference is
 * that storyInfo here carries [Obsolete].
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TutorialGameAltJsonResponse : AbstractEntity, IExportable
	{
		#region TutorialGameAltJsonResponse_1

		[JsonProperty("game_playing_info")]
		
		public GamePlayingInfoResponse gamePlayingInfo = default(GamePlayingInfoResponse);
		#endregion

		#region TutorialGameAltJsonResponse_2

		[JsonProperty("game_dt_yell")]
		
		public GameYellResponse gameDtYell = default(GameYellResponse);
		#endregion

		#region TutorialGameAltJsonResponse_3

		[JsonProperty("game_innings")]
		
		public GameInningsResponse gameInnings = default(GameInningsResponse);
		#endregion

		#region TutorialGameAltJsonResponse_4

		[JsonProperty("game_list")]
		
		public GameListResponse gameList = default(GameListResponse);
		#endregion

		#region TutorialGameAltJsonResponse_5

		[JsonProperty("game_teams")]
		
		public GameTeamsResponse gameTeams = default(GameTeamsResponse);
		#endregion

		#region TutorialGameAltJsonResponse_6

		[JsonProperty("game_set_skill")]
		
		public GameSetSkillResponse gameSetSkill = default(GameSetSkillResponse);
		#endregion

		#region TutorialGameAltJsonResponse_7

		[JsonProperty("game_dt_update")]
		
		public GameDTUpdateResponse gameDtUpdate = default(GameDTUpdateResponse);
		#endregion

		#region TutorialGameAltJsonResponse_8

		[JsonProperty("game_footer_info")]
		
		public FooterInfoResponse gameFooterInfo = default(FooterInfoResponse);
		#endregion

		#region TutorialGameAltJsonResponse_9

		/// <summary>
		/// [Obsolete] only makes the compiler warn where code uses this field; JsonProperty still
		/// binds "story_info" during deserialization.
		/// </summary>
		[Obsolete()]
		[JsonProperty("story_info")]
		
		public TutorialFirstGameStoryInfoData storyInfo = default(TutorialFirstGameStoryInfoData);
		#endregion
	}
}
