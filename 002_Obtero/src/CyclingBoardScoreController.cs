/*
 * Shows a point total and the rank before and after on three NumberImage displays, writing "-" in
 * place of any rank that is unknown.
 */
using UnityEngine;

public class CyclingBoardScoreController : MonoBehaviour
{
	[SerializeField]
	private NumberImage _point;

	[SerializeField]
	private NumberImage _rankBefore;

	[SerializeField]
	private NumberImage _rankAfter;

	public void Setup(long point, long rankBefore, long rankAfter)
	{
		_point.SetNumber(point);
		// A rank before of -1 means there was no earlier ranking: CyclingResultBoard passes -1
		// when its initial ranking is null.
		if (rankBefore == -1) {
			_rankBefore.SetNumberFormat("-");
		} else {
			_rankBefore.SetNumber(rankBefore);
		}
		_rankAfter.SetNumber(rankAfter);
	}

	public void SetupNoRank()
	{
		_point.SetNumber(0);
		_rankBefore.SetNumberFormat("-");
		_rankAfter.SetNumberFormat("-");
	}
}
