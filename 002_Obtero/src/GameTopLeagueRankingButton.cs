/*
 * Fills a league ranking button from a block and the team's season ranking, adding the block name
 * as a place label next to the league icon.
 */
using UnityEngine;
using Obtero.Models.Data;

/// <summary>
/// リーグ順位タブ：リーグのボタン
/// </summary>
public class GameTopLeagueRankingButton : MonoBehaviour
{
	[SerializeField] private UISprite _leagueIcon;
	[SerializeField] private UILabel _leaguePlace;
	[SerializeField] private GameObject _leagueRankingGroup;
	[SerializeField] private NumberImage _leagueRanking;
	[SerializeField] private NumberImage _leagueRankingTotal;
	[SerializeField] private GameObject _leagueRankingOutOfRank;

	public void SetUp(BlockMinimumData blockData, TeamRankingWithTotalCountData seasonTeamRanking)
	{
		// The icon and the place label are rewritten only when block data is given; null leaves
		// the previous ones showing.
		if (blockData != null) {
			_leagueIcon.spriteName = SpriteNameUtil.GetLeagueIcon(blockData.leagueId);
			_leagueIcon.MakePixelPerfect();
			_leaguePlace.text = blockData.name;
		}
		
		// The rank must be above 0 for the numbers to show; otherwise only the out-of-rank object
		// is visible.
		if (seasonTeamRanking != null && seasonTeamRanking.rank > 0) {
			_leagueRankingGroup.SetActive(true);
			_leagueRankingOutOfRank.SetActive(false);
			_leagueRanking.SetNumber(seasonTeamRanking.rank);
			_leagueRankingTotal.SetNumber(seasonTeamRanking.totalTeamCount);
		} else {
			_leagueRankingGroup.SetActive(false);
			_leagueRankingOutOfRank.SetActive(true);
		}

	}
}
