/*
 * Drives the velocity intro, throw and ball-change animations, and each one finishes by running
 * the matching base-class coroutine. CoPlayAnimation runs the player and the crouching catcher
 * (another) across the screen and back with timed tweens. CoStartAnimation plays the wind-up and
 * the thrown ball with its trailing curve, then hands over to the ball controller.
 * CoChangeAnimation shows the ball controller and yields its Change result. All tweens share
 * _tweener, which holds the last one started.
 */
using UnityEngine;
using System.Collections;

public class AbilityUpSceneVelocityAnimation : AbilityUpSceneBase {

	[SerializeField]
	private Animation _avatarContainerAnimation;

	[SerializeField]
	private AbilityUpBallController _ball;

	[SerializeField]
	private ParticleSystem _ballInpactSideEffect;

	[SerializeField]
	private GameObject _throwCircleEffect;

	[SerializeField]
	private GameObject _throwBall;

	[SerializeField]
	private CurveTrail _throwCurveTrail;

	Holoville.HOTween.Tweener _tweener;
	public override IEnumerator CoPlayAnimation ()
	{
		// Hides the ball and throw effects; CoStartAnimation shows them again when the throw
		// happens.
		bg.Switch (AbilityUpBgController.BgType.Normal);
		_ball.gameObject.SetActive (false);
		_ballInpactSideEffect.gameObject.SetActive (false);
		_throwCircleEffect.gameObject.SetActive (false);
		_throwBall.gameObject.SetActive (false);
		_throwCurveTrail.gameObject.SetActive (false);

		player.direction = PlayerAvatarAnimation.Direction.FrontLeft;
		player.Play (PlayerAvatarAnimation.AnimationName.PitchingWait);
		playerContainer.transform.localPosition = new Vector3 (160.0f, -62.0f, 0.0f);
		playerContainer.transform.localScale = Vector3.one;
		another.direction = PlayerAvatarAnimation.Direction.BackRight;
		another.Play (PlayerAvatarAnimation.AnimationName.CrouchCatcher);
		anotherContainer.transform.localPosition = new Vector3(-260.0f, -244.0f, -1.0f);
		line.Play (AbilityUpLineController.LineType.Radiation);
		// A negative x scale mirrors the radiation lines while the two figures run one way; the
		// scale is restored when they reverse.
		line.transform.localScale = new Vector3 (-1.0f, 1.0f, 1.0f);

		_tweener = Holoville.HOTween.HOTween.To(playerContainer.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(84.0f, -62.0f, 0.0f)));
		_tweener = Holoville.HOTween.HOTween.To(anotherContainer.transform, 0.5f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(-104.0f, -244.0f, -1.0f)));
		// Waits are fixed times equal to the tween lengths rather than polls on _tweener. After
		// 0.5 s both figures turn and dash the other way for 0.1 s.
		yield return new WaitForSeconds (0.5f);
		player.direction = PlayerAvatarAnimation.Direction.FrontRight;
		another.direction = PlayerAvatarAnimation.Direction.BackLeft;
		_tweener = Holoville.HOTween.HOTween.To(playerContainer.transform, 0.1f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(-84.0f, -62.0f, 0.0f)));
		_tweener = Holoville.HOTween.HOTween.To(anotherContainer.transform, 0.1f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(210.0f, -244.0f, -1.0f)));
		yield return new WaitForSeconds (0.1f);
		line.transform.localScale = Vector3.one;
		_tweener = Holoville.HOTween.HOTween.To(playerContainer.transform, 1.0f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(-104.0f, -62.0f, 0.0f)));
		_tweener = Holoville.HOTween.HOTween.To(anotherContainer.transform, 1.0f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(260.0f, -244.0f, -1.0f)));
		// Only half of the final 1.0 s drift passes before the base coroutine starts, so the
		// figures are still moving when it runs.
		yield return new WaitForSeconds(0.5f);
		yield return StartCoroutine (base.CoPlayAnimation());
	}

	public override IEnumerator CoStartAnimation ()
	{
		line.Stop ();
		player.Play (PlayerAvatarAnimation.AnimationName.PitchingOverAction);
		playerContainer.transform.localPosition = new Vector3(-500.0f, -130.0f, 0.0f);
		playerContainer.transform.localScale = new Vector3(1.3f, 1.3f, 1.3f);
		// The player enters from x -500 to -200 at 1.3 scale while the catcher is hidden and the
		// background is turned 180 degrees about z.
		_tweener = Holoville.HOTween.HOTween.To(playerContainer.transform, 0.4f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(-200.0f, -130.0f, 0.0f)).Ease(Holoville.HOTween.EaseType.EaseOutCubic));
		MoveToHidePosition (anotherContainer);
		_avatarContainerAnimation.Play ();
		bg.Switch (AbilityUpBgController.BgType.Straight);
		bg.transform.localRotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, 180.0f));
		yield return new WaitForSeconds (1.0f);

		Beltelio.Singleton<SoundManager>.Instance.PlaySE (SeId.AbilityUpThrow);

		_throwCurveTrail.transform.localPosition = new Vector3 (-300.0f, 0.0f, 0.0f);
		_throwBall.transform.localPosition = new Vector3 (0.0f, 0.0f, 0.0f);
		_throwBall.SetActive (true);
		_throwCurveTrail.gameObject.SetActive (true);
		// OnUpdate copies the ball's position to the trail on every tween update, so the trail,
		// first placed at x -300, follows the ball to x 700 over 0.2 s.
		_tweener = Holoville.HOTween.HOTween.To (_throwBall.transform, 0.2f, new Holoville.HOTween.TweenParms ().Prop ("localPosition", new Vector3 (700.0f, 0.0f, 0.0f)).OnUpdate ((() => {
			_throwCurveTrail.transform.localPosition = _throwBall.transform.localPosition;
		})));
		_throwCircleEffect.gameObject.SetActive (true);
		_throwCircleEffect.GetComponent<Animation>().Play ();
		while(!_tweener.isComplete) {
			yield return new WaitForEndOfFrame();
		}

		// After the ball arrives, waits for the pitch animation to end before sliding the player
		// off to x -590 and hiding both figures.
		while (player.isPlaying) {
			yield return new WaitForEndOfFrame();
		}
		_tweener = Holoville.HOTween.HOTween.To(playerContainer.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(-590.0f, -130.0f, 0.0f)).Ease(Holoville.HOTween.EaseType.EaseInCubic));
		while (!_tweener.isComplete) {
			yield return new WaitForEndOfFrame();
		}
		MoveToHidePosition (playerContainer);
		MoveToHidePosition (anotherContainer);

		_ball.gameObject.SetActive (true);
		// Yields whatever the ball controller's Play returns; after that the loop sound and side
		// impact effect start, and the throw ball and trail are hidden.
		yield return _ball.Play (AbilityUpBallController.BallType.Velocity);
		Beltelio.Singleton<SoundManager>.Instance.StartFadeLoopSE (SeId.AbilityUpLoop);
		_ballInpactSideEffect.gameObject.SetActive (true);
		_ballInpactSideEffect.Clear ();
		_ballInpactSideEffect.Play ();
		_throwBall.gameObject.SetActive (false);
		_throwCurveTrail.gameObject.SetActive (false);
		
		yield return StartCoroutine( base.CoStartAnimation() );
	}

	public override IEnumerator CoChangeAnimation ()
	{
		// Activates the ball before yielding its Change result, then defers to the base class.
		_ball.gameObject.SetActive (true);
		yield return _ball.Change();
		yield return StartCoroutine (base.CoChangeAnimation ());
	}
}
