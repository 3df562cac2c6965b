/*
 * Sets the press scale to 1.06 and a release sequence whose scales 0.88, 1.04, 0.96 and 1.02 swing
 * around 1.0 before ending at exactly 1.0.
 */
using System.Collections.Generic;

public class MyPageButtonObjectTapEffect : ButtonEffect
{
  protected override void SetAnimationData()
  {
    _scaleOfRatioOnpress = 1.06f;

    _releaseAnimationInfos = new List<TweenToAnimationInfo>
    {
      new TweenToAnimationInfo(1, 0.88f),
      new TweenToAnimationInfo(7, 1.04f),
      new TweenToAnimationInfo(7, 0.96f),
      new TweenToAnimationInfo(7, 1.02f),
      new TweenToAnimationInfo(7, 1.0f),
    };
  }
}
