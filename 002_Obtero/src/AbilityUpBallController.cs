/*
 * Animates the velocity ball container for the ability-up scene. Play records the ball type and
 * starts its ready coroutine. Change branches on that recorded type, so Play must have run first.
 * For Velocity, the ball slides in from x=520 to the centre, and on change it pulls back to x=-300
 * and then flies out to x=520. The breaking-ball branches only wait one frame. CoFieldingReady
 * plays the container's own Animation and waits until it stops.
 */
using System.Collections;
using Holoville.HOTween;
using Beltelio.Scene;
using UnityEngine;

/// <summary>
/// ボールコントローラー
/// </summary>
public class AbilityUpBallController : BaseScript
{
  // インスペクター用
  [SerializeField] private GameObject _velocityBallContainer; // velocityBallContainer

  public enum BallType {
    Velocity,
    BreakingBall,
  }

  private BallType _type;

  public Coroutine Play(BallType type)
  {
    _type = type;
    switch(type) {
    case BallType.Velocity:
      return StartCoroutine(CoVelocityReady());
    case BallType.BreakingBall:
      return StartCoroutine(CoBreakingBallReady());
    }

    // A value outside the two enum cases starts nothing and returns null.
    return null;
  }

  public void ResetScale()
  {
    _velocityBallContainer.transform.localScale = Vector3.one;
  }

  public void ResetPosition()
  {
    _velocityBallContainer.transform.localPosition = Vector3.zero;
  }

  private IEnumerator CoVelocityReady()
  {
    _velocityBallContainer.gameObject.SetActive(true);
    // Only the position is set before the tween, so the scale grows to one from whatever scale was
    // left. ResetScale and ResetPosition restore the two separately.
    _velocityBallContainer.transform.localPosition = new Vector3(520, 0, 0);
    Tweener tweener = HOTween.To(_velocityBallContainer.transform, 0.6f, new TweenParms().Prop("localPosition", Vector3.zero).Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCubic));
    // The coroutine polls the tweener once per frame, so callers that yield on the returned
    // Coroutine wait the full 0.6 s.
    while (!tweener.isComplete) {
      yield return new WaitForEndOfFrame();
    }
  }

  private IEnumerator CoBreakingBallReady()
  {
    // Yielding 0 waits a single frame.
    yield return 0;
  }

  public Coroutine Change()
  {
    switch(_type) {
    case BallType.Velocity:
      return StartCoroutine(CoVelocityChange());
    case BallType.BreakingBall:
      return StartCoroutine(CoBreakingBallChange());
    }

    return null;
  }

  private IEnumerator CoVelocityChange()
  {
    Tweener tweener = HOTween.To(_velocityBallContainer.transform, 0.4f, new TweenParms().Prop("localPosition", new Vector3(-300, 0, 0)).Ease(EaseType.EaseInOutSine));
    while (!tweener.isComplete) {
      yield return new WaitForEndOfFrame();
    }
    // This runs only after the 0.4 s pull-back ends, which makes 0.6 s in all before the caller
    // resumes.
    tweener = HOTween.To(_velocityBallContainer.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3(520, 0, 0)).Ease(EaseType.EaseOutCubic));
    while (!tweener.isComplete) {
      yield return new WaitForEndOfFrame();
    }
  }

  private IEnumerator CoBreakingBallChange()
  {
    yield return 0;
  }

  public IEnumerator CoFieldingReady()
  {
    // The container needs an Animation component; Play() runs its default clip.
    Animation velocityBallContainerAnimation = _velocityBallContainer.GetComponent<Animation>();
    velocityBallContainerAnimation.Play();
    while(velocityBallContainerAnimation.isPlaying) {
      yield return new WaitForEndOfFrame();
    }
  }
}
