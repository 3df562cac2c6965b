/*
 * Two-stage pitching cutscene. CoPlayAnimation sets the waiting pose and zooms the player
 * container in. CoStartAnimation then plays the throw: the player slides in, a stretched ball
 * shoots right with a trail following it, and the player slides out. The scene then switches to a
 * radiating background, where the breaking ball grows into the centre while a loop sound fades in.
 * One _tweener field holds the current HOTween tween, so each step replaces it, and
 * CoStartAnimation kills the zoom left from CoPlayAnimation before setting the container's
 * position and scale. StopLoopSE in AbilityUpScennBreakingBallResultAnimation stops that loop
 * sound.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Holoville.HOTween;

public class AbilityUpScennBreakingBallAnimation : AbilityUpSceneBase
{
	[SerializeField] private GameObject _throwCircleEffect = default (GameObject);
	[SerializeField] private GameObject _curveTrail = default (GameObject);
	[SerializeField] private GameObject _ball = default (GameObject);
	[SerializeField] private GameObject _breakingBall = default (GameObject);

	private Tweener _tweener = null;

	public override IEnumerator CoPlayAnimation()
	{
		// Only the pitcher is shown. The other two containers are moved away, and the ball effects
		// stay off until the throw.
		MoveToHidePosition(anotherContainer);
		MoveToHidePosition(mobContainer);
		
		_ball.gameObject.SetActive (false);
		_breakingBall.gameObject.SetActive (false);
		_throwCircleEffect.gameObject.SetActive (false);
		_curveTrail.gameObject.SetActive (false);
		
		player.direction = BaseAvatarAnimation.Direction.FrontRight;
		player.Play (PlayerAvatarAnimation.AnimationName.PitchingWait);
		bg.Switch (AbilityUpBgController.BgType.Normal);
		line.gameObject.SetActive (true);
		line.Play (AbilityUpLineController.LineType.Radiation);
		
		playerContainer.transform.localScale = Vector3.one;
		playerContainer.transform.localPosition = new Vector3 (8f, -165f, -2f);
		// Scale goes from 1 to 3 and position from (8,-165) to (-42,-249) over 0.6 s. The back
		// ease overshoots slightly before settling.
		_tweener = HOTween.To (playerContainer.transform, 0.6f, new TweenParms().Prop("localScale",Vector3.one * 3f).Prop("localPosition", new Vector3 (-42f, -249f, -2f)).Ease(EaseType.EaseInOutBack));
		
		yield return StartCoroutine (base.CoPlayAnimation ());
	}
	
	public override IEnumerator CoStartAnimation()
	{
		// Without this kill, a zoom that is still running would keep writing the container's scale
		// and position over the values set below.
		if (_tweener != null) {
			_tweener.Kill();
		}

		bg.Switch (AbilityUpBgController.BgType.Straight);

		line.gameObject.SetActive (false);
		
		player.Play (PlayerAvatarAnimation.AnimationName.PitchingOverAction);
		playerContainer.transform.localPosition = new Vector3 (-500f, -130f, 0f);
		playerContainer.transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
		
		// The player slides 300 units right in 0.4 s. The 0.95 s wait below outlasts it, so the
		// throw starts with the player at rest.
		_tweener = HOTween.To (playerContainer.transform, 0.4f, new TweenParms().Prop("localPosition", new Vector3 (-200f, -130f, 0f)).Ease(EaseType.EaseOutCubic));
		
		yield return new WaitForSeconds (0.95f);
		
		SoundManager.Instance.PlaySE (SeId.AbilityUpThrow);

		_throwCircleEffect.gameObject.SetActive (true);
		
		_curveTrail.transform.localPosition = new Vector3 (-300f, 0f, 0f);
		_curveTrail.gameObject.SetActive (true);
		
		_ball.gameObject.SetActive (true);
		// Stretched 6 times along x. The trail starts 300 units left of the ball, and the OnUpdate
		// callback snaps it to the ball's position on every tween update.
		_ball.transform.localScale = new Vector3 (6f, 1f, 1f);
		_ball.transform.localPosition = Vector3.zero;
		
		_tweener = HOTween.To (_ball.transform, 0.3f, new TweenParms().Prop("localPosition", new Vector3 (800f, 0f, 0f)).Ease(EaseType.EaseOutCubic).OnUpdate(() => {
			_curveTrail.transform.localPosition = _ball.transform.localPosition;
		}));
		
		// Polls each frame until the 0.3 s flight ends, so the ball is hidden only after it
		// reaches x = 800.
		while (!_tweener.isComplete) {
			yield return new WaitForEndOfFrame ();
		}
		
		_ball.gameObject.SetActive (false);
		
		_tweener = HOTween.To (playerContainer.transform, 0.2f, new TweenParms().Prop("localPosition", new Vector3 (-600f, -130f, 0f)).Ease(EaseType.EaseInCubic));
		
		while (!_tweener.isComplete) {
			yield return new WaitForEndOfFrame ();
		}

		bg.Switch (AbilityUpBgController.BgType.Radiation);
		bg.transform.localPosition = new Vector3 (-200f, 0f, 0f);
		bg.transform.localScale = Vector3.one * 1.8f;
		line.gameObject.SetActive (true);
		line.Play (AbilityUpLineController.LineType.Radiation);
		line.transform.localPosition = new Vector3 (-200f, 0f, 0f);
		
		// The player container is parked away rather than disabled. The breaking ball starts at a
		// fifth of its size, 100 units left of centre, and grows to full size at the origin in 0.4
		// s.
		MoveToHidePosition (playerContainer);
		_breakingBall.gameObject.SetActive (true);
		_breakingBall.transform.localPosition = new Vector3 (-100f, 0f, 0f);
		_breakingBall.transform.localScale = Vector3.one * 0.2f;

		SoundManager.Instance.StartFadeLoopSE (SeId.AbilityUpLoop, 0, 1.0f, 0.3f);
		
		_tweener = HOTween.To (_breakingBall.transform, 0.4f, new TweenParms().Prop("localPosition", Vector3.zero).Prop("localScale", Vector3.one).Ease(EaseType.EaseOutCubic));

		yield return StartCoroutine (base.CoStartAnimation ());
	}
}
