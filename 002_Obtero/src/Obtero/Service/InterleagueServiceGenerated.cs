/*
 * Declares the interleague requests a concrete service implements: paged team and block rankings,
 * showcase history by date, and a paged champion list per league. Both ranking callbacks deliver
 * the caller's own entry separately from the page of entries, along with an updatedAt time and a
 * needRefresh flag. System is imported for DateTime. New returns a fresh InterleagueService.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class InterleagueServiceGenerated : AbstractService
	{
		/// <summary>
		/// ownBlockRanking comes apart from the paged list, so it is available even when the
		/// caller's block is not on the current page.
		/// </summary>
		public delegate void OnSuccessBlockRanking(BlockRankingNormalData ownBlockRanking, List<BlockRankingData> blockRankings, PagerData pager, DateTime updatedAt, bool needRefresh);
		public delegate void OnSuccessChampionList(List<InterleagueChampionBlockData> historys, PagerData pager);
		public delegate void OnSuccessShowcaseHistory();
		/// <summary>
		/// Like the block callback, but it also hands back the BlockDetailData the team ranking
		/// belongs to.
		/// </summary>
		public delegate void OnSuccessTeamRanking(BlockDetailData block, TeamRankingNormalData ownTeamRanking, List<TeamRankingData> teamRankings, PagerData pager, DateTime updatedAt, bool needRefresh);



		/// <summary>
		/// page, league and team are optional, but rows must always be given as the page size
		/// argument.
		/// </summary>
		public abstract void TeamRanking(int? page, int? leagueId, int? teamId, int rows, OnSuccessTeamRanking onSuccess, OnFailure onFailure);



		public abstract void BlockRanking(int? page, int? leagueId, int? blockId, int rows, OnSuccessBlockRanking onSuccess, OnFailure onFailure);



		public abstract void ShowcaseHistory(string date, OnSuccessShowcaseHistory onSuccess, OnFailure onFailure);



		/// <summary>
		/// leagueId is required here, unlike in the ranking calls.
		/// </summary>
		public abstract void ChampionList(int? page, int leagueId, OnSuccessChampionList onSuccess, OnFailure onFailure);


		/// <summary>
		/// Each call builds a new InterleagueService instance.
		/// </summary>
		public static InterleagueService New()
		{
			return new InterleagueService();
		}
	}
}
