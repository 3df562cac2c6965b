/*
 * Fills a league ranking button from block and ranking data. The league icon comes from the
 * block's league id. A positive rank shows as the rank out of the block total; otherwise an
 * out-of-rank marker replaces the numbers.
 */
using UnityEngine;
using Obtero.Models.Data;

/// <summary>
/// インターリーグ順位タブ：リーグのボタン
/// </summary>
public class GameTopInterleagueBlockRankingButton : MonoBehaviour
{
	[SerializeField] private UISprite _leagueIcon;
	[SerializeField] private GameObject _leagueRankingGroup;
	[SerializeField] private NumberImage _leagueRanking;
	[SerializeField] private NumberImage _leagueRankingTotal;
	[SerializeField] private GameObject _leagueRankingOutOfRank;

	public void SetUp(BlockMinimumData blockData, BlockRankingWithTotalCountData blockRanking)
	{
		// With null block data the icon keeps whatever sprite it already had.
		if (blockData != null) {
			_leagueIcon.spriteName = SpriteNameUtil.GetLeagueIcon(blockData.leagueId);
			_leagueIcon.MakePixelPerfect();
		}

		if (blockRanking != null && blockRanking.rank > 0) {
			_leagueRankingGroup.SetActive(true);
			_leagueRankingOutOfRank.SetActive(false);
			_leagueRanking.SetNumber(blockRanking.rank);
			_leagueRankingTotal.SetNumber(blockRanking.totalBlockCount);
		} else {
			_leagueRankingGroup.SetActive(false);
			_leagueRankingOutOfRank.SetActive(true);
		}
	}
}
