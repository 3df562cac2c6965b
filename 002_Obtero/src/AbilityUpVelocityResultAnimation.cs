/*
 * Plays the velocity result: the ball shrinks into a large catcher, who catches it with a screen
 * shake, a burst effect and a sound, then settles to a scale and height chosen by the result. Each
 * of the four ResultType values maps to a target scale, duration and position, with the Bad values
 * as the default. While the final settle runs, each TrackingObject's particle effect is placed on
 * its target and kept there by LateUpdate. The sequence ends in the base class's
 * CoResultAnimation.
 */
using System;
using UnityEngine;
using System.Collections;

public class AbilityUpVelocityResultAnimation : AbilityUpSceneBase{

	[SerializeField]
	private MotionObject _motionObject;

	[SerializeField]
	private GameObject _mobGameObject;

	[SerializeField]
	private MotionObject _mobMotionObject;

	[SerializeField]
	private AirBurstEffect _catchEffect;

	[SerializeField]
	private GameObject _ball;

	[SerializeField]
	private TrackingObject[] _trackings;

	/// <summary>
	/// Per-result settle targets for the catcher, set by the switch in CoResultAnimation before any
	/// tween reads them.
	/// </summary>
	private float _mobScale;

	private float _mobDuration;

	private Vector3 _mobVector;

	/// <summary>
	/// Set true once the tracking effects start; LateUpdate then moves them onto their targets each
	/// frame.
	/// </summary>
	private bool _isTracking;
	
	private Holoville.HOTween.Tweener _tweener;

	public override IEnumerator CoResultAnimation(ResultType type, OnShowResultDelegate onShowResultCallback, OnShowScoreDelegate onShowScoreCallback){
		Beltelio.Singleton<SoundManager>.Instance.StopLoopSE();

		bg.Switch (AbilityUpBgController.BgType.Radiation);
		bg.transform.localPosition = Vector3.zero;

		for ( int i = 0; i < _trackings.Length; ++i ) {
			_trackings[i].trackingEffect.gameObject.SetActive(false);
		}
		
		// The defaults equal the Bad case, so a result not listed in the switch settles like Bad.
		_mobScale = 3.0f;
		_mobDuration = 0.2f;
		_mobVector = new Vector3(0.0f, -130.0f, 0.0f);
		switch (type) {
			case ResultType.Bad: {
				_mobScale = 3.0f;
				_mobDuration = 0.2f;
				_mobVector = new Vector3(0.0f, -130.0f, 0.0f);
				break;
			}
			case ResultType.Good: {
				_mobScale = 2.0f;
				_mobDuration = 0.3f;
				_mobVector = new Vector3(0.0f, -120.0f, 0.0f);
				break;
			}
			case ResultType.Nice: {
				_mobScale = 1.5f;
				_mobDuration = 0.4f;
				_mobVector = new Vector3(0.0f, -90.0f, 0.0f);
				break;
			}
			case ResultType.Excellent: {
				_mobScale = 1.0f;
				_mobDuration = 0.5f;
				_mobVector = new Vector3(0.0f, -20.0f, 0.0f);
				break;
			}
		}
		
		MoveToHidePosition (playerContainer);
		MoveToHidePosition (anotherContainer);
		
		_mobGameObject.gameObject.SetActive(true);
		_mobGameObject.transform.localScale = Vector3.one * 3.0f;
		_mobGameObject.transform.localPosition = new Vector3(0.0f, -130.0f, 0.0f);
		mob.Play (MobAvatarAnimation.AnimationName.CatcherWait);
		
		_ball.gameObject.SetActive (true);
		_ball.transform.localScale = Vector3.one * 3.0f;
		// The ball starts at triple size and shrinks to normal size at (0, 30) over 0.2 s; it is
		// hidden when the tween completes.
		_tweener = Holoville.HOTween.HOTween.To(_ball.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).Prop("localPosition", new Vector3(0.0f, 30.0f, 0.0f)).Ease(Holoville.HOTween.EaseType.EaseInCubic));
		while (!_tweener.isComplete) {
			yield return new WaitForEndOfFrame();
		}
		_ball.gameObject.SetActive (false);
		
		_motionObject.Setup();
		_motionObject.Shake(40.0f, null, 0.1f);
		
		line.Play (AbilityUpLineController.LineType.Radiation);
		
		_catchEffect.target = null;
		_catchEffect.transform.localPosition = Vector3.zero;
		_catchEffect.Play ();
		
		mob.Play (MobAvatarAnimation.AnimationName.CatcherCatch);
		Beltelio.Singleton<SoundManager>.Instance.PlaySE (SeId.GameDefenseCatchBig);
		
		// The catcher pops from scale 3 to 4 on the catch. Bad keeps CatcherCatch, Good and Nice
		// switch to CatcherCatchGood, and Excellent to CatcherCatchExcellent.
		_tweener = Holoville.HOTween.HOTween.To(_mobGameObject.transform, 0.1f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one * 4.0f).Ease(Holoville.HOTween.EaseType.EaseInOutSine));
		while (!_tweener.isComplete) {
			yield return new WaitForEndOfFrame();
		}
		
		if (type == ResultType.Good || type == ResultType.Nice) {
			mob.Play (MobAvatarAnimation.AnimationName.CatcherCatchGood);
		}
		else if(type == ResultType.Excellent) {
			mob.Play (MobAvatarAnimation.AnimationName.CatcherCatchExcellent);
		}
		
		// Settles from scale 4: Excellent shrinks to 1.0 and rises to y -20 over 0.5 s, while Bad
		// returns to 3.0 at y -130 in 0.2 s.
		_tweener = Holoville.HOTween.HOTween.To(_mobGameObject.transform, _mobDuration, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one * _mobScale).Prop("localPosition", _mobVector).Ease(Holoville.HOTween.EaseType.EaseOutCubic));
		
		_isTracking = true;
		for ( int i = 0; i < _trackings.Length; ++i ) {
			_trackings[i].trackingEffect.gameObject.SetActive(true);
			// Each effect is moved onto its target before Clear and Play, so its first particles
			// start at the target's current position.
			_trackings[i].trackingEffect.transform.position = _trackings[i].target.position;
			_trackings[i].trackingEffect.Clear();
			_trackings[i].trackingEffect.Play();
		}
		
		_mobMotionObject.gameObject.SetActive (true);
		_mobMotionObject.Setup ();
		_mobMotionObject.ShakeLoop(5.0f, 0.01f);
		
		yield return new WaitForEndOfFrame ();
		
		while (!_tweener.isComplete) {
			yield return new WaitForEndOfFrame();
		}
		_mobMotionObject.ShakeStop ();
		
		yield return StartCoroutine (base.CoResultAnimation (type, onShowResultCallback, onShowScoreCallback));
	}

	/// <summary>
	/// LateUpdate runs after every Update in the frame, so each effect takes its target's position
	/// after the target has moved for that frame.
	/// </summary>
	private void LateUpdate(){
		if ( _isTracking ) {
			for ( int i = 0; i < _trackings.Length; ++i ) {
				_trackings[i].trackingEffect.transform.position = _trackings[i].target.position;
			}
		}
	}

	/// <summary>
	/// Serializable so the _trackings pairs of target and effect can be filled in the Unity
	/// inspector.
	/// </summary>
	[Serializable]
	public class TrackingObject {
		public Transform target;
		public ParticleSystem trackingEffect;
	}
}
