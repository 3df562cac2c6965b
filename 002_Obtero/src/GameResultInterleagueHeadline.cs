/*
 * Sets the interleague headline's block name, with every occurrence of the block word removed, and
 * the year the game was played. It then passes the scores on to the shared headline setup in the
 * base class.
 */
using UnityEngine;
using Obtero.Models.Data;
using static Obtero.Const;

public class GameResultInterleagueHeadline : GameResultHeadline {

	[SerializeField]
	private ShirinkWidthLabel _blockName;
	[SerializeField]
	private UILabel _year;

	public override void SetUp(Obtero.Models.State.GameState.GameDetailData detailData, int myTeamScore, int enemyScore) 
	{
		_blockName.text = detailData.GetTeamBlockName(detailData.identityGameInningType).Replace("賽區", string.Empty) ;//賽區が重複するので削除
		_year.text = detailData.data.playAt.Year.ToString();

		base.SetUp(detailData, myTeamScore, enemyScore);
	}
}
