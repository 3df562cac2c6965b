/*
 * Declares farm searches: one by questionnaire answer ids, one by prefecture that passes back team
 * appeal data, and a lookup of the user's answer ids. Both searches take a leagueID and an int
 * isInTutorial flag.
 */
using At.Pkgs.Logging;
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class FarmServiceGenerated : AbstractService
	{
		public delegate void OnSuccessFarmSearchByQuestionnaire();
		/// <summary>
		/// The questionnaire search passes no teams through its delegate, unlike the prefecture
		/// search.
		/// </summary>
		public abstract void FarmSearchByQuestionnaire(int leagueID, List<int> answerIds, int isInTutorial, OnSuccessFarmSearchByQuestionnaire onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessFarmSearchByPrefecture(List<FarmTeamAppealNormalData> teamInfos);
		public abstract void FarmSearchByPrefecture(int leagueID, int prefecture, int isInTutorial, OnSuccessFarmSearchByPrefecture onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessFarmUserAnswerInfo(List<int> answerIds);
		public abstract void FarmUserAnswerInfo(OnSuccessFarmUserAnswerInfo onSuccess, OnFailure onFailure);
		
		protected FarmServiceGenerated() {}

		public static FarmService New()
		{
			return new FarmService();
		}
	}
}
