/*
 * Loops a two-avatar scene: the first avatar swings, a ball-line clip plays to one side, and the
 * second avatar's container slides that way, takes a diving pose with dirt, smoke and catch
 * effects, then slides back to its start. Setup parents both avatars into the serialized
 * containers, sets their facing and first poses, and registers a scene-change callback. Play must
 * come after Setup because the coroutine reads both avatar fields. Each cycle picks the left or
 * right variant at random and ends by calling Play again, so the loop runs until Format or a scene
 * change stops the coroutines.
 */
using UnityEngine;
using System.Collections;
using System;

using DG.Tweening;

using Holoville.HOTween;
using Holoville.HOTween.Core;
using Holoville.HOTween.Core.Easing;
using Holoville.HOTween.Plugins;
using Holoville.HOTween.Plugins.Core;
using Beltelio;
using Beltelio.Scene;


public class KnockPairAnimation : BaseScript {

	public enum BallAnimationType
	{
		KnockBallLeftAnimation,
		KnockBallRightAnimation,
		KnockBallKeep,
		KnockBallUp
	}
	
	[SerializeField]
	private GameObject _avatarContainer1;
	[SerializeField]
	private GameObject _avatarContainer2;
	[SerializeField]
	private BaseAvatarAnimation.Direction _avatar1Direction;
	[SerializeField]
	private BaseAvatarAnimation.Direction _avatar2Direction;
	[SerializeField]
	private Animation _ballLineAnimation;
	[SerializeField]
	private CatchSmokeEffect _catchEffect;
	
	[SerializeField]
	private GameObject _dirtEffect;
	/// <summary>
	/// Index 0 is played in the left variant and index 1 in the right variant, so the array needs
	/// at least two entries.
	/// </summary>
	[SerializeField]
	private SpriteAnimationObject[] _smokeAnimations;

	private PlayerAvatarAnimation _avatar1;
	private PlayerAvatarAnimation _avatar2;

	/// <summary>
	/// Hides every smoke sprite up front; each one is switched on only when its variant reaches the
	/// smoke step.
	/// </summary>
	public override void Init()
	{
		base.Init();
		
		foreach(var smoke in _smokeAnimations) smoke.gameObject.SetActive(false);
	}

	/// <summary>
	/// Unregisters the scene-change callback and stops the loop before releasing the avatars. The
	/// null checks let Format run even if Setup was never called.
	/// </summary>
	public override void Format()
	{
		Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(onStartChangeScene);
		StopAllCoroutines();

		if(_avatar1 != null) _avatar1.Release();
		if(_avatar2 != null) _avatar2.Release();
		
		base.Format();
	}

	/// <summary>
	/// Unregisters itself, so a later Setup must register it again before a scene change can stop a
	/// new loop.
	/// </summary>
	private void onStartChangeScene()
	{
		Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(onStartChangeScene);
		StopAllCoroutines();
	}

	/// <summary>
	/// The avatars are reparented with zero local position and unit scale, so each sits exactly at
	/// its container's origin.
	/// </summary>
	public void Setup(
		PlayerAvatarAnimation avatar1,
		PlayerAvatarAnimation avatar2)
	{
		Singleton<SceneManager>.Instance.AddOnStartChangeScene(onStartChangeScene);
		_avatar1 = avatar1;
		_avatar2 = avatar2;
		_avatar1.transform.parent = _avatarContainer1.transform;
		_avatar1.transform.localPosition = Vector3.zero;
		_avatar1.transform.localScale = Vector3.one;
		_avatar1.direction = _avatar1Direction;
		_avatar1.Play(PlayerAvatarAnimation.AnimationName.Stand);
		
		_avatar2.transform.parent = _avatarContainer2.transform;
		_avatar2.transform.localPosition = Vector3.zero;
		_avatar2.transform.localScale = Vector3.one;
		
		_avatar2.direction = _avatar2Direction;
		_avatar2.Play(PlayerAvatarAnimation.AnimationName.CrouchCatcher);
		
		_ballLineAnimation.gameObject.SetActive(true);
		_catchEffect.gameObject.SetActive(false);
		_dirtEffect.gameObject.SetActive(false);



	}

	public void Play()
	{
		StartCoroutine(CoAvatarAnimation());
	}

	/// <summary>
	/// One call plays a single cycle; the repeat comes from the Play call at the end of each
	/// branch, which starts a fresh coroutine while this one finishes.
	/// </summary>
	private IEnumerator CoAvatarAnimation()
	{
		// The integer overload excludes its upper bound, so this yields 0 or 1 and each variant
		// has an even chance.
		if(UnityEngine.Random.Range(0,2) == 0)
		{		
			yield return null;
			_ballLineAnimation.gameObject.SetActive(true);
			_ballLineAnimation.Play("KnockBallKeep");
			// Snaps the second container back to x = 90, the spot both variants start from and
			// return to.
			_avatarContainer2.gameObject.transform.localPosition = new Vector3(90, -280, -50);
			_avatar1.Play(PlayerAvatarAnimation.AnimationName.SwingWaitRightArm);
			_avatar2.Play(PlayerAvatarAnimation.AnimationName.DefenceStand);
			
			yield return new WaitForSeconds(0.5f);
			_ballLineAnimation.Play("KnockBallUp");
			
			yield return new WaitForSeconds(0.1f);
			_avatar1.Play(PlayerAvatarAnimation.AnimationName.SwingWaitRightArm);
			
			yield return new WaitForSeconds(0.1f);
			_avatar2.Play(PlayerAvatarAnimation.AnimationName.DashLeftGlove);
			_avatar2.direction = BaseAvatarAnimation.Direction.BackLeft;
			
			_avatar1.Play(PlayerAvatarAnimation.AnimationName.GroundKnockerBallRight);
			
			// Slides the container from x = 90 to x = -10 over 0.3 s, about 333 units per second,
			// while the left ball clip starts.
			HOTween.To(
				_avatarContainer2.gameObject.transform,
				0.3f,
				new TweenParms()
					.Prop("localPosition", new Vector3(-10,-280,-50))
					.Ease(EaseType.Linear)
			);	
			_ballLineAnimation.gameObject.SetActive(true);
			_ballLineAnimation.Play("KnockBallLeftAnimation");
			
			yield return new WaitForSeconds(0.15f);
			// Fires 0.15 s after the ball clip starts. The diving pose follows 0.2 s later, at
			// 0.35 s.
			_smokeAnimations[0].gameObject.SetActive(true);
			_smokeAnimations[0].Play();
			
			yield return new WaitForSeconds(0.2f);
			_avatar2.Play(PlayerAvatarAnimation.AnimationName.DivingCatchPose);
			_dirtEffect.gameObject.SetActive(true);
			_catchEffect.gameObject.SetActive(true);
			_catchEffect.Play();
			
			// The effect is moved after Play, to a point left of the start. The loop below waits
			// frame by frame until the left ball clip stops playing.
			_catchEffect.gameObject.transform.localPosition = new Vector3(-30,-240, -10);
			
			while(_ballLineAnimation.IsPlaying("KnockBallLeftAnimation")) yield return new WaitForEndOfFrame();
			_ballLineAnimation.gameObject.SetActive(false);
			_avatar1.Play(PlayerAvatarAnimation.AnimationName.SwingWaitRightArm);
			
			// A short ease-out nudge to x = -20 settles the avatar after the dive.
			HOTween.To(
				_avatarContainer2.gameObject.transform,
				0.2f,
				new TweenParms()
					.Prop("localPosition", new Vector3(-20, -280,-50))
					.Ease(EaseType.EaseOutQuad)
			);	
			
			yield return new WaitForSeconds(0.1f);
			_catchEffect.gameObject.SetActive(false);
			
			// Holds the diving pose for one second, then faces back-right and returns.
			yield return new WaitForSeconds(1f);
			_dirtEffect.gameObject.SetActive(false);
			_avatar2.Play(PlayerAvatarAnimation.AnimationName.DashLeftGlove);
			_avatar2.direction = BaseAvatarAnimation.Direction.BackRight;
			
			// Returns the container to x = 90 in 0.3 s, the same length as the 0.3 s wait that
			// follows, so the stand pose is set about when the move ends.
			HOTween.To(
				_avatarContainer2.gameObject.transform,
				0.3f,
				new TweenParms()
					.Prop("localPosition", new Vector3(90,-280,-50))
					.Ease(EaseType.Linear)
			);
			
			yield return new WaitForSeconds(0.3f);
			_avatar2.Play(PlayerAvatarAnimation.AnimationName.DefenceStand);
			_avatar2.direction = BaseAvatarAnimation.Direction.BackLeft;
			// Adds a random 0.6 to 0.8 s pause before the next cycle begins.
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f,0.8f));
			Play();
		}
		else
		{
			
			// Mirror of the first branch: the avatar faces back-right and slides to x = 190, and
			// the smoke fires after only 0.05 s.
			yield return null;
			_ballLineAnimation.gameObject.SetActive(true);
			_ballLineAnimation.Play("KnockBallKeep");
			_avatarContainer2.gameObject.transform.localPosition = new Vector3(90, -280, -50);
			_avatar1.Play(PlayerAvatarAnimation.AnimationName.SwingWaitRightArm);
			_avatar2.Play(PlayerAvatarAnimation.AnimationName.DefenceStand);
			
			yield return new WaitForSeconds(0.5f);
			_ballLineAnimation.Play("KnockBallUp");
			
			
			yield return new WaitForSeconds(0.1f);
			_avatar1.Play(PlayerAvatarAnimation.AnimationName.SwingWaitRightArm);
			
			
			yield return new WaitForSeconds(0.1f);
			_avatar2.Play(PlayerAvatarAnimation.AnimationName.DashLeftGlove);
			_avatar2.direction = BaseAvatarAnimation.Direction.BackRight;
			_avatar1.Play(PlayerAvatarAnimation.AnimationName.SwingRightArmAfter);
			
			// Moves from x = 90 to x = 190, 100 units to the right over 0.3 s.
			HOTween.To(
				_avatarContainer2.gameObject.transform,
				0.3f,
				new TweenParms()
					.Prop("localPosition", new Vector3(190,-280,-50))
					.Ease(EaseType.Linear)
			);	
			_ballLineAnimation.gameObject.SetActive(true);
			_ballLineAnimation.Play("KnockBallRightAnimation");
			
			yield return new WaitForSeconds(0.05f);
			_smokeAnimations[1].gameObject.SetActive(true);
			_smokeAnimations[1].Play();
			
			yield return new WaitForSeconds(0.2f);
			_avatar2.Play(PlayerAvatarAnimation.AnimationName.DivingCatchPose);
			_dirtEffect.gameObject.SetActive(true);
			_catchEffect.gameObject.SetActive(true);
			_catchEffect.Play();
			
			// Places the catch effect at x = 200 near the right-side dive spot. The loop below
			// then waits for the right ball clip to stop.
			_catchEffect.gameObject.transform.localPosition = new Vector3(200,-240, -10);
			
			while(_ballLineAnimation.IsPlaying("KnockBallRightAnimation")) yield return new WaitForEndOfFrame();
			_ballLineAnimation.gameObject.SetActive(false);
			_avatar1.Play(PlayerAvatarAnimation.AnimationName.SwingWaitRightArm);
			
			// Ease-out nudge from 190 to 200 after the dive.
			HOTween.To(
				_avatarContainer2.gameObject.transform,
				0.2f,
				new TweenParms()
					.Prop("localPosition", new Vector3(200, -280,-50))
					.Ease(EaseType.EaseOutQuad)
			);	
			
			yield return new WaitForSeconds(0.1f);
			_catchEffect.gameObject.SetActive(false);
			
			yield return new WaitForSeconds(1f);
			_dirtEffect.gameObject.SetActive(false);
			_avatar2.Play(PlayerAvatarAnimation.AnimationName.DashLeftGlove);
			_avatar2.direction = BaseAvatarAnimation.Direction.BackLeft;
			
			// Brings the container back from about x = 200 to the shared start at x = 90.
			HOTween.To(
				_avatarContainer2.gameObject.transform,
				0.3f,
				new TweenParms()
					.Prop("localPosition", new Vector3(90,-280,-50))
					.Ease(EaseType.Linear)
			);
			
			yield return new WaitForSeconds(0.3f);
			_avatar2.Play(PlayerAvatarAnimation.AnimationName.DefenceStand);
			_avatar2.direction = BaseAvatarAnimation.Direction.BackLeft;
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.6f,0.8f));
			Play();
		}
	}
}
