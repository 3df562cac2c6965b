/*
 * Shows both teams' audience counts summed as the total, and this side's block name and audience
 * count alone. For example, counts of 1200 and 800 show a total of 2000 and a block figure of
 * 1200.
 */
using UnityEngine;

public class InterleagueAudiencePanel : MonoBehaviour {
	[SerializeField]
	private NumberImage _totalidienceNum;
	[SerializeField]
	private ShirinkWidthLabel _blockName;
	[SerializeField]
	private NumberImage _blockAudienceNum;

	public void Setup(Obtero.Models.State.GameState.GameDetailData detailData)
	{
		_totalidienceNum.SetNumber(detailData.identityAudienceCount + detailData.enemyAudienceCount);
		_blockName.text = detailData.GetTeamBlockName(detailData.identityGameInningType);
		_blockAudienceNum.SetNumber(detailData.identityAudienceCount);
	}
}
