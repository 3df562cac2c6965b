/*
 * Declares the Koshien requests a concrete service implements: the tournament for a season and
 * league, its live variant, and a paged history list per league. Each returns void and reports
 * through its success delegate or OnFailure. New returns a fresh KoshienService.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class KoshienServiceGenerated : AbstractService
	{
		public delegate void OnSuccessKoshienList(List<KoshienEntryTeamHistoryData> historys, PagerData pager);
		public delegate void OnSuccessKoshienTournament(KoshienTournamentResponse content);
		/// <summary>
		/// The live callback carries the same KoshienTournamentResponse type as the regular one, so
		/// one parsing path can handle both.
		/// </summary>
		public delegate void OnSuccessKoshienTournamentLive(KoshienTournamentResponse content);



		public abstract void KoshienTournament(int seasonId, int leagueId, OnSuccessKoshienTournament onSuccess, OnFailure onFailure);



		/// <summary>
		/// page is nullable while leagueId is required.
		/// </summary>
		public abstract void KoshienList(int? page, int leagueId, OnSuccessKoshienList onSuccess, OnFailure onFailure);



		public abstract void KoshienTournamentLive(int seasonId, int leagueId, OnSuccessKoshienTournamentLive onSuccess, OnFailure onFailure);


		public static KoshienService New()
		{
			// Each call builds a new KoshienService instance.
			return new KoshienService();
		}
	}
}
