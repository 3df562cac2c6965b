/*
 * Drives the power-type ability-up sequence in three coroutine phases, each of which ends by
 * chaining into the base class's matching coroutine. CoPlayAnimation sets the three avatars into
 * waiting poses and waits for a container clip. CoStartAnimation plays the throw, tweens a thrown
 * ball across the screen with a trail following it, runs the swing, and then starts the impact
 * shake, spark and looping sound. CoChangeAnimation stops the shake loop, hides the spark and
 * resets the background offset, all of which CoStartAnimation set up, so it expects that phase to
 * have run first.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections;
using UnityEngine;

public class AbilityUpScenePowerAnimation : AbilityUpSceneBase
{
	[SerializeField]
	private GameObject _ball;

	[SerializeField]
	private MotionObject _avatarMotionContainer;

	[SerializeField]
	private MotionObject _shakeContainer;

	[SerializeField]
	private GameObject _ballSparkEffect;

	[SerializeField]
	private GameObject _throwBall;

	[SerializeField]
	private CurveTrail _curveTrail;

	[SerializeField]
	private Animation _avatarContainerAnimation;

	public override IEnumerator CoPlayAnimation()
	{
		this.bg.transform.localPosition = UnityEngine.Vector3.zero;
		this.bg.Switch(AbilityUpBgController.BgType.Radiation);
		this._ball.gameObject.SetActive(false);
		this._ballSparkEffect.gameObject.SetActive(false);
		this._throwBall.gameObject.SetActive(false);
		this.player.direction = BaseAvatarAnimation.Direction.FrontRight;
		this.player.Play(PlayerAvatarAnimation.AnimationName.SwingWaitRightArm);
		this.another.direction = BaseAvatarAnimation.Direction.BackLeft;
		this.another.Play(PlayerAvatarAnimation.AnimationName.PitchingWait);
		this.mob.Play(MobAvatarAnimation.AnimationName.CatcherPose);
		this.mob.direction = BaseAvatarAnimation.Direction.FrontLeft;
		this.bg.Switch(AbilityUpBgController.BgType.Normal);
		this.line.Play(AbilityUpLineController.LineType.Radiation);
		// The clip is started through the serialized field and polled through
		// GetComponent<Animation>() on the same object; the loop yields once per frame until the
		// clip stops.
		this._avatarContainerAnimation.Play("PowerPlayAnimation");
		UnityEngine.Animation avatarContainerAnimationAnimation = this._avatarContainerAnimation.GetComponent<UnityEngine.Animation>();
		while (avatarContainerAnimationAnimation.isPlaying)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		yield return base.StartCoroutine(base.CoPlayAnimation());
		yield break;
	}

	public override IEnumerator CoStartAnimation()
	{
		this.line.Stop();
		this.MoveToHidePosition(this.playerContainer);
		this.MoveToHidePosition(this.mobContainer);
		this.another.direction = BaseAvatarAnimation.Direction.FrontLeft;
		this.another.Play(PlayerAvatarAnimation.AnimationName.PitchingOverAction);
		this.bg.Switch(AbilityUpBgController.BgType.Straight);
		this.anotherContainer.transform.localScale = UnityEngine.Vector3.one * 1.2f;
		this.anotherContainer.transform.localPosition = new UnityEngine.Vector3(231f, -106f, 0f);
		this._avatarContainerAnimation.Play("AbilityUpAvatarCameraShakeAnimation");
		// GotoTime is called only after two frame yields, so the PitchingOverAction play issued
		// above has had two frames before its time is set to 0.2.
		yield return new UnityEngine.WaitForEndOfFrame();
		yield return new UnityEngine.WaitForEndOfFrame();
		this.another.GotoTime(0.2f);
		yield return new UnityEngine.WaitForSeconds(0.7f);
		this._curveTrail.gameObject.SetActive(true);
		this._curveTrail.transform.localPosition = new UnityEngine.Vector3(200f, 0f, 0f);
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.AbilityUpThrow, 0);
		this._throwBall.gameObject.SetActive(true);
		this._throwBall.transform.localPosition = UnityEngine.Vector3.zero;
		// A Y scale of 0.15 and a Z scale of 0 give the thrown ball a thin, flat shape.
		this._throwBall.transform.localScale = new UnityEngine.Vector3(1f, 0.15f, 0f);
		// HOTween moves the thrown ball from the origin to x = -800 over 0.3 seconds with a cubic
		// ease-out. The OnUpdate delegate copies the ball's position to the trail on each tween
		// update, so the trail leaves its start at x = 200 and then follows the ball.
		HOTween.To(this._throwBall.transform, 0.3f, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(-800f, 0f, 0f)).Ease(EaseType.EaseOutCubic).OnUpdate(delegate()
		{
			this._curveTrail.transform.localPosition = this._throwBall.transform.localPosition;
		}));
		// This waits on the other avatar's own animation rather than on the tween, then pauses a
		// further 0.3 seconds.
		while (this.another.isPlaying)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		yield return new UnityEngine.WaitForSeconds(0.3f);
		// Stopping the container ends the camera-shake clip started earlier before the swing clip
		// replaces it.
		this._avatarContainerAnimation.Stop();
		this.MoveToHidePosition(this.anotherContainer);
		this.player.Play(PlayerAvatarAnimation.AnimationName.BattingOverAction);
		this.player.direction = BaseAvatarAnimation.Direction.FrontLeft;
		yield return new UnityEngine.WaitForEndOfFrame();
		this._ball.gameObject.SetActive(true);
		this._avatarContainerAnimation.Play("PowerSwingAnimation");
		// The swing sound comes 0.5 seconds after the clip starts, and the loop below then waits
		// for the rest of the clip.
		yield return new UnityEngine.WaitForSeconds(0.5f);
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GameBatterSwing, 0);
		UnityEngine.Animation avatarContainerAnimationAnimation = this._avatarContainerAnimation.GetComponent<UnityEngine.Animation>();
		while (avatarContainerAnimationAnimation.isPlaying)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		this._avatarMotionContainer.Setup();
		// The avatar container gets a looping shake that lasts until CoChangeAnimation calls
		// ShakeStop, while the other container gets a single Shake.
		this._avatarMotionContainer.ShakeLoop(5f, 0.01f);
		this._shakeContainer.Setup();
		this._shakeContainer.Shake(40f, null, 0.1f);
		this._ballSparkEffect.gameObject.SetActive(true);
		this.bg.Switch(AbilityUpBgController.BgType.Radiation);
		this.bg.transform.localPosition = new UnityEngine.Vector3(-120f, -65f, 0f);
		this.bg.transform.localScale = UnityEngine.Vector3.one * 1.8f;
		Beltelio.Singleton<SoundManager>.Instance.StartFadeLoopSE(SeId.AbilityUpLoop, 0, 1f, 0.3f);
		yield return base.StartCoroutine(base.CoStartAnimation());
		yield break;
	}

	public override IEnumerator CoChangeAnimation()
	{
		// Each step undoes a piece of state left by CoStartAnimation: the shake loop, the spark
		// object and the (-120, -65) background offset.
		this._avatarMotionContainer.ShakeStop();
		this._ballSparkEffect.gameObject.SetActive(false);
		this.bg.transform.localPosition = UnityEngine.Vector3.zero;
		yield return base.StartCoroutine(base.CoChangeAnimation());
		yield break;
	}
}
