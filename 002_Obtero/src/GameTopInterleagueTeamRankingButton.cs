/*
 * Fills a team ranking button: the league icon from the block's league id, and either the team's
 * rank out of totalTeamCount or an out-of-rank marker.
 */
using UnityEngine;
using Obtero.Models.Data;

/// <summary>
/// インターリーグ順位タブ：球団のボタン
/// </summary>
public class GameTopInterleagueTeamRankingButton : MonoBehaviour
{
	[SerializeField] private UISprite _leagueIcon;
	[SerializeField] private GameObject _leagueRankingGroup;
	[SerializeField] private NumberImage _leagueRanking;
	[SerializeField] private NumberImage _leagueRankingTotal;
	[SerializeField] private GameObject _leagueRankingOutOfRank;

	public void SetUp(BlockMinimumData blockData, TeamRankingWithTotalCountData teamRankingData)
	{
		if (blockData != null)
		{
			_leagueIcon.spriteName = SpriteNameUtil.GetLeagueIcon(blockData.leagueId);
			_leagueIcon.MakePixelPerfect();
		}
		
		// A null ranking or a rank of 0 or less counts as unranked; e.g. rank 4 with
		// totalTeamCount 12 shows 4 and 12.
		if (teamRankingData != null && teamRankingData.rank > 0)
		{
			_leagueRankingGroup.SetActive(true);
			_leagueRankingOutOfRank.SetActive(false);
			_leagueRanking.SetNumber(teamRankingData.rank);
			_leagueRankingTotal.SetNumber(teamRankingData.totalTeamCount);
		}
		else
		{
			_leagueRankingGroup.SetActive(false);
			_leagueRankingOutOfRank.SetActive(true);
		}

	}
}
