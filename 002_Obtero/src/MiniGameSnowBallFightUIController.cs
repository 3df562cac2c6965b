/*
 * Places the mini-game cut-in score at one of three anchor transforms chosen by the result
 * location, then passes that point to the shared cut-in display. An Excellent result always uses
 * the left-top anchor, whatever the location.
 */
using UnityEngine;

public class MiniGameSnowBallFightUIController : MiniGameUIController
{
	[SerializeField]
	private Transform _leftTopTransform;
	[SerializeField]
	private Transform _rightTopTransform;
	[SerializeField]
	private Transform _centerTransform;

	public void SetScorePosition(MiniGameSnowBallFightResultDefinition.Location location, MiniGameCutin.ResultType resultType)
	{
		// Center is also what stays when the location matches none of the three cases.
		var position = _centerTransform.position;
		switch (location)
		{
			case MiniGameSnowBallFightResultDefinition.Location.Center:
				position = _centerTransform.position;
				break;
			case MiniGameSnowBallFightResultDefinition.Location.LeftTop:
				position = _leftTopTransform.position;
				break;
			case MiniGameSnowBallFightResultDefinition.Location.RightTop:
				position = _rightTopTransform.position;
				break;
		}
		
		if (resultType == MiniGameCutin.ResultType.Excellent)
		{
			position = _leftTopTransform.position;
		}

		Debug.LogWarning(position);
		common.SetCutinScorePosition(position, resultType);
	}
}
