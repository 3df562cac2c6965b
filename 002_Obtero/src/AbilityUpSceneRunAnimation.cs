/*
 * Animates the run-type ability-up scene as a dash followed by a head-first slide. CoPlayAnimation
 * starts the running pose, the time-based dust and the footstep loop, and tweens the player from x
 * = -200 to -80. CoStartAnimation pulls the player back, dashes across with a faster footstep loop
 * and distance-based dust, then cuts to a tilted background and a rescaled player in a sliding
 * pose, with the sliding sound and a shaking slide tween. Each wait on movement stores the tween
 * in _tweener and polls isComplete once per frame, and each phase ends by running the base class's
 * matching coroutine.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using System.Collections;
using UnityEngine;

public class AbilityUpSceneRunAnimation : AbilityUpSceneBase
{
	[SerializeField]
	private MotionObject _avatarContainerMotion;

	[SerializeField]
	private MotionObject _shakeMotionContainer;

	[SerializeField]
	private GameObject _slidingDrit;

	[SerializeField]
	private ParticleSystem _runDirtTime;

	[SerializeField]
	private ParticleSystem _runDirtDistance;

	private Holoville.HOTween.Tweener _tweener;

	public override IEnumerator CoPlayAnimation()
	{
		this._runDirtTime.gameObject.SetActive(true);
		// Clearing before Play drops any particles left over from an earlier run.
		this._runDirtTime.Clear();
		this._runDirtTime.Play();
		this._runDirtDistance.gameObject.SetActive(false);
		this._slidingDrit.gameObject.SetActive(false);
		this.bg.Switch(AbilityUpBgController.BgType.Straight);
		this.playerContainer.transform.localScale = UnityEngine.Vector3.one * 0.8f;
		this.playerContainer.transform.localPosition = new UnityEngine.Vector3(-200f, -50f, 0f);
		this.player.Play(PlayerAvatarAnimation.AnimationName.Run);
		this.player.direction = BaseAvatarAnimation.Direction.FrontRight;
		this.player.face = BaseAvatarAnimation.Face.Angry;
		this._runDirtTime.Play();
		Beltelio.Singleton<SoundManager>.Instance.PlayLoopSE(SeId.Footprint, 0, 1.05f);
		this._tweener = HOTween.To(this.playerContainer.transform, 0.3f, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(-80f, -50f, 0f)).Ease(EaseType.EaseInOutSine));
		while (!this._tweener.isComplete)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		yield return base.StartCoroutine(base.CoPlayAnimation());
		yield break;
	}

	public override IEnumerator CoStartAnimation()
	{
		// Starting from x = -80, where CoPlayAnimation leaves the player, this moves back 100
		// units to -180 over 0.2 seconds before the dash.
		this._tweener = HOTween.To(this.playerContainer.transform, 0.2f, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(-180f, -50f, 0f)).Ease(EaseType.EaseInOutSine));
		while (!this._tweener.isComplete)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		Beltelio.Singleton<SoundManager>.Instance.StopLoopSE();
		// The footstep loop is restarted with 1.2 in place of the 1.05 used in CoPlayAnimation.
		Beltelio.Singleton<SoundManager>.Instance.PlayLoopSE(SeId.Footprint, 0, 1.2f);
		yield return new UnityEngine.WaitForSeconds(0.1f);
		this._shakeMotionContainer.Setup();
		this._shakeMotionContainer.Shake(20f, null, 0.1f);
		// The dash covers 591 units (from -180 to 411) in 0.3 seconds, while the dust switches
		// from the time-based emitter to the cleared distance-based one.
		this._tweener = HOTween.To(this.playerContainer.transform, 0.3f, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(411f, -50f, 0f)).Ease(EaseType.EaseOutCubic));
		this._runDirtDistance.gameObject.SetActive(true);
		this._runDirtDistance.Clear();
		this._runDirtDistance.Play();
		this._runDirtTime.Stop();
		// This 0.2 second wait overlaps the 0.3 second dash tween, so the isComplete loop below
		// covers only about the last 0.1 second.
		yield return new UnityEngine.WaitForSeconds(0.2f);
		while (!this._tweener.isComplete)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		this.bg.Switch(AbilityUpBgController.BgType.Straight);
		// For the slide shot the background is rotated -50 degrees and stretched three times
		// vertically, and the player jumps to scale 1.7 at (-110, 10, -5).
		this.bg.transform.localRotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0f, 0f, -50f));
		this.bg.transform.localScale = new UnityEngine.Vector3(1f, 3f, 1f);
		this._runDirtTime.gameObject.SetActive(false);
		this._runDirtDistance.gameObject.SetActive(false);
		this.playerContainer.transform.localScale = UnityEngine.Vector3.one * 1.7f;
		this.playerContainer.transform.localPosition = new UnityEngine.Vector3(-110f, 10f, -5f);
		this.player.Play(PlayerAvatarAnimation.AnimationName.HeadSlidingHighAngle);
		this.player.face = BaseAvatarAnimation.Face.Angry;
		Beltelio.Singleton<SoundManager>.Instance.StopLoopSE();
		Beltelio.Singleton<SoundManager>.Instance.StartFadeLoopSE(SeId.Sliding, 0, 1f, 0.3f);
		// The slide moves the player to (75, -130) over 0.4 seconds, and the sliding dirt object
		// appears 0.1 second into it.
		this._tweener = HOTween.To(this.playerContainer.transform, 0.4f, new TweenParms().Prop("localPosition", new UnityEngine.Vector3(75f, -130f, 0f)).Ease(EaseType.EaseOutCubic));
		this._avatarContainerMotion.Setup();
		this._avatarContainerMotion.ShakeLoop(10f, 0.01f);
		yield return new UnityEngine.WaitForSeconds(0.1f);
		this._slidingDrit.gameObject.SetActive(true);
		while (!this._tweener.isComplete)
		{
			yield return new UnityEngine.WaitForEndOfFrame();
		}
		yield return base.StartCoroutine(base.CoStartAnimation());
		yield break;
	}

	public override IEnumerator CoChangeAnimation()
	{
		// The run scene adds no steps of its own to this phase.
		yield return base.StartCoroutine(base.CoChangeAnimation());
		yield break;
	}
}
