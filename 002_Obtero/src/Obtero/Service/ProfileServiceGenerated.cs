/*
 * Declares the profile lookups and edits for users, players and teams: details, name and message
 * changes, simple info, scores, rankings, team info and team scores. Results come through nested
 * success delegates, some carrying several values, and errors come through onFailure. Many lookups
 * take nullable ids, leaving the default target to the implementation when an id is null. The
 * static New method returns a concrete ProfileService.
 */
using System;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class ProfileServiceGenerated : AbstractService
	{
		public delegate void OnSuccessUserDetail(
			ProfileUserDetailResponse response
		);

		public delegate void OnSuccessUserChangeName();

		public delegate void OnSuccessUserChangeMessage();

		public delegate void OnSuccessPlayerDetail(
			ProfilePlayerDetailResponse response
		);

		/// <summary>
		/// friendStatus is an int code returned beside the player data.
		/// </summary>
		public delegate void OnSuccessSimple(
			ProfilePlayerSimpleData player,
			int friendStatus
		);

		public delegate void OnSuccessScore(
			PlayerSeasonScoreData playerScore
		);

		public delegate void OnSuccessTotalScore(
			PlayerTotalScoreDetailData playerTotalScore,
			PlayerTrophyLargeData playerTrophy,
			int playerTrophyCount
		);

		/// <summary>
		/// Ranking replies carry the page's rows, the player's own entry, paging, an updatedAt
		/// timestamp and a needRefresh flag.
		/// </summary>
		public delegate void OnSuccessRanking(
			SeasonPlayerRankingLargeData playerRanking,
			List<SeasonPlayerRankingDetailData> rankings,
			PagerData pager,
			DateTime updatedAt,
			bool needRefresh
		);

		/// <summary>
		/// The member-request status uses a type nested in ProfileService. hasTeamQuestionnaire is
		/// a nullable int, not a bool.
		/// </summary>
		public delegate void OnSuccessTeam(
			TeamLargeData team,
			TeamRankingMinimumData teamRanking,
			List<TeamPlayerMinimumData> players,
			ProfileService.TeamMemberRequestStatus teamMemberRequestStatus,
			int backgroundImageNumber,
			int? hasTeamQuestionnaire
		);

		public delegate void OnSuccessTeamScore(
			List<TeamSeasonScoreDetailData> teamScores,
			List<TeamTrophyLargeData> teamTrophies,
			int totalTeamTrophiesNum,
			BlockMinimumData block,
			LeagueMinimumData league
		);

		public delegate void OnSuccessTeamRanking(
			BlockDetailData block,
			TeamRankingNormalData ownTeamRanking,
			List<TeamRankingData> teamRankings,
			PagerData pager,
			DateTime updatedAt,
			bool needRefresh
		);

		/// <summary>
		/// Accepts either a nullable userId or a userCode string.
		/// </summary>
		public abstract void UserDetail(
			long? userId,
			string userCode,
			ProfileServiceGenerated.OnSuccessUserDetail onSuccess,
			OnFailure onFailure
		);

		public abstract void UserChangeName(
			string name,
			ProfileServiceGenerated.OnSuccessUserChangeName onSuccess,
			OnFailure onFailure
		);

		public abstract void UserChangeMessage(
			string message,
			ProfileServiceGenerated.OnSuccessUserChangeMessage onSuccess,
			OnFailure onFailure
		);

		public abstract void PlayerDetail(
			long? userId,
			long? playerId,
			ProfileServiceGenerated.OnSuccessPlayerDetail onSuccess,
			OnFailure onFailure
		);

		public abstract void Simple(
			long? userId,
			long? playerId,
			ProfileServiceGenerated.OnSuccessSimple onSuccess,
			OnFailure onFailure
		);

		public abstract void Score(
			long? playerId,
			ProfileServiceGenerated.OnSuccessScore onSuccess,
			OnFailure onFailure
		);

		public abstract void TotalScore(
			long playerId,
			ProfileServiceGenerated.OnSuccessTotalScore onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// page and playerId may be null. type selects the ranking and rows sets the page size,
		/// both as plain ints.
		/// </summary>
		public abstract void Ranking(
			int? page,
			long? playerId,
			int type,
			int rows,
			ProfileServiceGenerated.OnSuccessRanking onSuccess,
			OnFailure onFailure
		);

		public abstract void Team(
			int? teamId,
			ProfileServiceGenerated.OnSuccessTeam onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Three optional ids are sent with a required row count.
		/// </summary>
		public abstract void TeamRanking(
			int? page,
			int? teamId,
			int? blockId,
			int rows,
			ProfileServiceGenerated.OnSuccessTeamRanking onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Unlike Team, teamId here is required.
		/// </summary>
		public abstract void TeamScore(
			int teamId,
			ProfileServiceGenerated.OnSuccessTeamScore onSuccess,
			OnFailure onFailure
		);


		protected ProfileServiceGenerated()
		{

		}

		public static ProfileService New()
		{
			return new ProfileService();
		}
	}
}
