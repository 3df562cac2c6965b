/*
 * Sets the scale used while a town button is pressed and the tween steps it plays on release.
 */
using System.Collections.Generic;

public class TownButtonObjectTapEffect : ButtonEffect {

    protected override void SetAnimationData ()
	{
		_scaleOfRatioOnpress = 1.06f;

		// On release the scale drops to 0.88, then swings above and below 1 in shrinking steps and
		// ends at 1.00.
		_releaseAnimationInfos = new List<TweenToAnimationInfo>()
		{
			// 時間、拡縮率、
			new TweenToAnimationInfo(1, 0.88f),

			new TweenToAnimationInfo(7, 1.04f),
			new TweenToAnimationInfo(7, 0.96f),

			new TweenToAnimationInfo(7, 1.02f),
			new TweenToAnimationInfo(7, 1.00f)
		};
	}
}
