/*
 * Gathers the state returned after a team transfer: the team, the member request status, the
 * season ranking, players and the user's items, equipment sets, players and unlocked cuties. Each
 * field maps one snake_case key through JsonProperty. Reference-typed fields stay null, and ints
 * stay 0, when their key is missing.
 */
namespace Obtero.Models.Data.Response
{
	using System;
	using System.Collections.Generic;
	using Newtonsoft.Json;
	
	[Serializable()]
	public class TeamTransferResponse : AbstractEntity
	{
		#region TeamTransferResponse_1

		[JsonProperty("team")]
		
		public TeamLargeData team = default(TeamLargeData);
		#endregion

		#region TeamTransferResponse_2

		/// <summary>
		/// Declared with a type from Obtero.Service.ProfileService, so the JSON must fit that
		/// type's shape.
		/// </summary>
		[JsonProperty("team_member_request_status")]
		
		public Obtero.Service.ProfileService.TeamMemberRequestStatus teamMemberRequestStatus = default(Obtero.Service.ProfileService.TeamMemberRequestStatus);
		#endregion

		#region TeamTransferResponse_3

		[JsonProperty("season_team_ranking")]
		
		public TeamRankingMinimumData seasonTeamRanking = default(TeamRankingMinimumData);
		#endregion

		#region TeamTransferResponse_4

		[JsonProperty("players")]
		
		public List<TeamPlayerMinimumData> players = default(List<TeamPlayerMinimumData>);
		#endregion

		#region TeamTransferResponse_5

		/// <summary>
		/// A plain int, so a missing key reads as 0.
		/// </summary>
		[JsonProperty("background_image_number")]
		
		public int backgroundImageNumber = default(int);
		#endregion

		#region TeamTransferResponse_6

		[JsonProperty("user_tutorial_phase")]
		
		public UserTutorialPhaseLargeData userTutorialPhase = default(UserTutorialPhaseLargeData);
		#endregion

		#region TeamTransferResponse_7

		[JsonProperty("user_game_items")]
		
		public List<UserGameItemLargeData> userGameItems = default(List<UserGameItemLargeData>);
		#endregion

		#region TeamTransferResponse_8

		[JsonProperty("user_game_item_equipment_set_list")]
		
		public List<UserGameItemEquipmentSetData> userGameItemEquipmentSetList = default(List<UserGameItemEquipmentSetData>);
		#endregion

		#region TeamTransferResponse_9

		[JsonProperty("my_players")]
		
		public List<PlayerLargeData> myPlayers = default(List<PlayerLargeData>);
		#endregion

		#region TeamTransferResponse_10

		[JsonProperty("cutie_change_info")]
		
		public CutieChangeInfoData cutieChangeInfo = default(CutieChangeInfoData);
		#endregion

		#region TeamTransferResponse_11

		[JsonProperty("user_unlocked_cuties")]
		
		public List<UserUnlockedCutieData> userUnlockedCuties = default(List<UserUnlockedCutieData>);
		#endregion

		#region TeamTransferResponse_12

		/// <summary>
		/// Nullable int, so null and absent both leave it without a value rather than 0.
		/// </summary>
		[JsonProperty("farm_league_id")]
		
		public System.Nullable<int> farmLeagueId = default(System.Nullable<int>);
		#endregion

		#region TeamTransferResponse_13

		/// <summary>
		/// Declared as a nullable int rather than bool, so callers compare numbers and must handle
		/// a missing value.
		/// </summary>
		[JsonProperty("has_team_questionnaire")]
		
		public System.Nullable<int> hasTeamQuestionnaire = default(System.Nullable<int>);
		#endregion
	}
}
