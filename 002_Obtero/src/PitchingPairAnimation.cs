/*
 * Loops a two-avatar scene in which the first avatar throws a ball along a ball-line clip to a
 * crouching second avatar, who catches it and sends it back. Setup parents the avatars into the
 * serialized containers, hides the ball line and catch effect, and registers a scene-change
 * callback. Play must follow Setup. Each cycle restarts itself through Play until Format or a
 * scene change stops the coroutines.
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


public class PitchingPairAnimation : BaseScript {

	public enum BallAnimationType
	{
		PitchingBallAnimation,
		PitchingBallBackAnimation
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
	
	private PlayerAvatarAnimation _avatar1;
	private PlayerAvatarAnimation _avatar2;

	private string _currentBallAnimation;

	/// <summary>
	/// Unregisters the callback and stops the loop first, then releases only the avatars that were
	/// set.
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
	/// Removes itself on the first scene change, so a new loop needs another Setup.
	/// </summary>
	private void onStartChangeScene()
	{
		Singleton<SceneManager>.Instance.RemoveOnStartChangeScene(onStartChangeScene);
		StopAllCoroutines();
	}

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
		
		_ballLineAnimation.gameObject.SetActive(false);
		_catchEffect.gameObject.SetActive(false);
	}

	public void Play()
	{
		StartCoroutine(CoAvatarAnimation());
	}
	
	/// <summary>
	/// Waits one frame, then resets both poses so each cycle starts the same way.
	/// </summary>
	private IEnumerator CoAvatarAnimation()
	{
		yield return null;
		
		_avatar1.Play(PlayerAvatarAnimation.AnimationName.SetPosition);
		_avatar2.Play(PlayerAvatarAnimation.AnimationName.CrouchCatcher);
		_ballLineAnimation.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(0.5f);
		_avatar1.Play(PlayerAvatarAnimation.AnimationName.PitchingReady);
		
		yield return new WaitForSeconds(0.2f);
		_avatar1.Play(PlayerAvatarAnimation.AnimationName.GroundPitchingAfter);
		
		// The throw pose and the ball clip start in the same frame. The loop below waits for the
		// clip to finish before hiding the line.
		_ballLineAnimation.gameObject.SetActive(true);
		_ballLineAnimation.Play("PitchingBallAnimation");
		
		while(_ballLineAnimation.IsPlaying("PitchingBallAnimation")) yield return new WaitForEndOfFrame();
		_ballLineAnimation.gameObject.SetActive(false);
		
		// The catch effect shows for only 0.1 s, and the catcher holds the catch pose for another
		// 1.5 s.
		_catchEffect.gameObject.SetActive(true);
		_catchEffect.Play();
		_avatar2.Play(PlayerAvatarAnimation.AnimationName.CatchCatcher);
		yield return new WaitForSeconds(0.1f);
		_catchEffect.gameObject.SetActive(false);
		
		yield return new WaitForSeconds(1.5f);
		_avatar2.Play(PlayerAvatarAnimation.AnimationName.PitchingSummaryCatcher);
		
		yield return new WaitForSeconds(0.1f);
		// The return clip starts 0.1 s after the catcher's pose changes, and the first avatar
		// takes its catching pose while the ball comes back.
		_ballLineAnimation.gameObject.SetActive(true);
		_ballLineAnimation.Play("PitchingBallBackAnimation");
		_avatar1.Play(PlayerAvatarAnimation.AnimationName.GroundCatchingWait);
		
		while(_ballLineAnimation.IsPlaying("PitchingBallBackAnimation")) yield return new WaitForEndOfFrame();
		_ballLineAnimation.gameObject.SetActive(false);
		_avatar2.Play(PlayerAvatarAnimation.AnimationName.CrouchCatcher);
		
		yield return new WaitForSeconds(0.6f);
		_avatar1.Play(PlayerAvatarAnimation.AnimationName.SetPosition);
		// A random 2 to 2.5 s rest before Play starts the next cycle.
		yield return new WaitForSeconds(UnityEngine.Random.Range(2f,2.5f));
		Play();
	}
}
