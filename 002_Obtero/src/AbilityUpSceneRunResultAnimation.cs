/*
 * Plays a result sequence in which the player, in a head-slide pose, and a small catcher beside a
 * home base are pulled toward the camera while the avatar layer shakes. CoResultAnimation first
 * places every object at fixed positions and runs a 0.4 s approach. It then stores a duration,
 * easing and target scales in the private fields and runs four parallel tweens from them. A Bad
 * result ends with the catcher's touch and a sweat effect; any other result flies the catcher off
 * screen with a contrail. The base class's CoResultAnimation runs last.
 */
using UnityEngine;
using System.Collections;

public class AbilityUpSceneRunResultAnimation : AbilityUpSceneBase {

	[SerializeField]
	private MotionObject _avatarMotionContainer;

	[SerializeField]
	private MotionObject _shakeContainerMotion;

	[SerializeField]
	private ParticleSystem _sweatEffect;

	[SerializeField]
	private GameObject _homeBase;

	[SerializeField]
	private ParticleSystem _dirtEffectTime;

	[SerializeField]
	private ParticleSystem _dirtEffectDistance;

	[SerializeField]
	private ParticleSystem _contrail;

	/// <summary>
	/// Holds only the most recently started tween; each wait loop polls this one, so tweens started
	/// alongside it must share its duration to finish together.
	/// </summary>
	private Holoville.HOTween.Tweener _tweener;

	/// <summary>
	/// _easetype, _playerScale, _playerVector, _homeBaseScale and _homeBaseVector are set by the
	/// result branch in CoResultAnimation and read by the four tweens that follow it.
	/// </summary>
	private Holoville.HOTween.EaseType _easetype;

	private float _playerScale;

	private Vector3 _playerVector;

	private float _homeBaseScale;

	private Vector3 _homeBaseVector;

	/// <summary>
	/// Reset to 0.4 at the start of each run, then set to 0.6 for Bad or 0.3 otherwise before the
	/// second tween group.
	/// </summary>
	private float _duration = 0.4f;
	
	public override IEnumerator CoResultAnimation (ResultType type, OnShowResultDelegate onShowResultCallback, OnShowScoreDelegate onShowScoreCallback)
	{
		_dirtEffectTime.gameObject.SetActive(true);
		_dirtEffectTime.Clear ();
		_dirtEffectTime.Play ();
		_dirtEffectDistance.gameObject.SetActive(false);
		_contrail.gameObject.SetActive (false);

		playerContainer.gameObject.SetActive (true);
		mobContainer.gameObject.SetActive (true);
		anotherContainer.gameObject.SetActive (false);
		_sweatEffect.gameObject.SetActive (false);
		line.Stop ();
		bg.Switch (AbilityUpBgController.BgType.Radiation);

		bg.transform.localPosition = new Vector3 (232.0f, 0.0f, 0.0f);
		bg.transform.localScale = Vector3.one * 1.8f;

		player.Play (PlayerAvatarAnimation.AnimationName.HeadSlidingPose);
		player.direction = PlayerAvatarAnimation.Direction.BackRight;
		playerContainer.transform.localScale = Vector3.one * 3.0f;
		playerContainer.transform.localPosition = new Vector3(-98.0f, -135.0f, -1.0f);

		mob.Play (MobAvatarAnimation.AnimationName.CatcherClosePlayPose);
		mobContainer.transform.localScale = Vector3.one;
		mobContainer.transform.localPosition = new Vector3 (250.0f, -10.0f, 0.0f);
		mobContainer.transform.localScale = Vector3.one * 0.2f;
		mobContainer.transform.localRotation = Quaternion.Euler (Vector3.zero);

		_homeBase.transform.localScale = Vector3.one * 0.16f;
		_homeBase.transform.localPosition = new Vector3 (244.0f, -7.0f, 0.0f);

		// Setup comes before ShakeLoop; the shake keeps running through both tween groups until
		// ShakeStop in either result branch.
		_avatarMotionContainer.Setup ();
		_avatarMotionContainer.ShakeLoop (20.0f, 0.01f);

		_duration = 0.4f;		
		_tweener = Holoville.HOTween.HOTween.To (bg.transform, _duration, new Holoville.HOTween.TweenParms ().Prop ("localPosition", new Vector3(221.0f, 0.0f, 0.0f)).Ease(Holoville.HOTween.EaseType.Linear));
		_tweener = Holoville.HOTween.HOTween.To(mobContainer.transform, _duration, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(230.0f, -26.0f, 0.0f)).Prop("localScale", Vector3.one * 0.3f).Ease(Holoville.HOTween.EaseType.Linear));
		// Here _tweener is the catcher tween; the background tween has the same 0.4 s length, so
		// both end together.
		while (!_tweener.isComplete) {
			yield return new WaitForEndOfFrame();
		}
		if (type == ResultType.Bad) {
			_duration = 0.6f;
			_easetype = Holoville.HOTween.EaseType.EaseInOutSine;
			_playerScale = 1.0f;
			// The player's current z is kept, so only x, y and scale animate. Bad moves the player
			// a shorter way to a smaller scale (1.0 against 1.5) with a slower 0.6 s ease.
			_playerVector = new Vector3 (-37.0f, -103.0f, playerContainer.transform.localPosition.z);
			_homeBaseScale = 0.7f;
			_homeBaseVector = new Vector3 (53.0f, -57.0f, 0.0f);
		} else {
			_duration = 0.3f;
			_easetype = Holoville.HOTween.EaseType.EaseInCubic;
			_playerScale = 1.5f;
			_playerVector = new Vector3 (30.0f, -93.0f, playerContainer.transform.localPosition.z);
			_homeBaseScale = 1.2f;
			_homeBaseVector = new Vector3 (53.0f, -80.0f, 0.0f);
		}
		// Swaps the running dirt emitter for the second one as the zoom starts; Clear removes
		// leftover particles before Play.
		_dirtEffectTime.Stop ();
		_dirtEffectDistance.gameObject.SetActive (true);
		_dirtEffectDistance.Clear ();
		_dirtEffectDistance.Play ();
		_tweener = Holoville.HOTween.HOTween.To (bg.transform, _duration, new Holoville.HOTween.TweenParms ().Prop ("localPosition", Vector3.zero).Ease(_easetype));
		_tweener = Holoville.HOTween.HOTween.To(playerContainer.transform, _duration, new Holoville.HOTween.TweenParms().Prop("localPosition", _playerVector).Prop("localScale", Vector3.one * _playerScale).Ease(_easetype));
		_tweener = Holoville.HOTween.HOTween.To(mobContainer.transform, _duration, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(50.0f, -90.0f, mobContainer.transform.localPosition.z)).Prop("localScale", Vector3.one).Ease(_easetype));
		_tweener = Holoville.HOTween.HOTween.To(_homeBase.transform, _duration, new Holoville.HOTween.TweenParms().Prop("localPosition", _homeBaseVector).Prop("localScale", Vector3.one * _homeBaseScale).Ease(_easetype));

		// For Bad, half the duration (0.6 * 0.5 = 0.3 s) passes before the loop polls the home
		// base tween, which is the last one started.
		if (type == ResultType.Bad) {
			yield return new WaitForSeconds(_duration * 0.5f);
		}
		while (!_tweener.isComplete) {
			yield return new WaitForEndOfFrame();
		}
		if(type == ResultType.Bad) {
			Beltelio.Singleton<SoundManager>.Instance.StopLoopSE ();
			_avatarMotionContainer.ShakeStop();
			bg.Switch (AbilityUpBgController.BgType.Radiation);
			yield return new WaitForSeconds (0.4f);
			mob.Play (MobAvatarAnimation.AnimationName.CatcherClosePlayTouch);
			yield return new WaitForSeconds (0.2f);
			// Squashes the player to 1.05 by 0.95, then springs it back to full size over 0.1 s
			// with EaseOutBack.
			playerContainer.transform.localScale = new Vector3 (1.05f, 0.95f, 0.0f);
			_tweener = Holoville.HOTween.HOTween.To(playerContainer.transform, 0.1f, new Holoville.HOTween.TweenParms().Prop("localScale", Vector3.one).Ease(Holoville.HOTween.EaseType.EaseOutBack));
			while (!_tweener.isComplete) {
				yield return new WaitForEndOfFrame();
			}
			_sweatEffect.gameObject.SetActive (true);
			_sweatEffect.Play ();
		} else {
			Beltelio.Singleton<SoundManager>.Instance.StopLoopSE ();
			Beltelio.Singleton<SoundManager>.Instance.PlaySE (SeId.BlastOff);
			_avatarMotionContainer.ShakeStop();
			_shakeContainerMotion.Setup();
			_shakeContainerMotion.Shake(40.0f, null, 0.1f);
			// Tilts the catcher 50 degrees and flies it to (400, 150) in 0.2 s; it is hidden once
			// that tween completes.
			mobContainer.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, -50.0f));
			_contrail.gameObject.SetActive (true);
			_contrail.Clear ();
			_contrail.Play ();
			_tweener = Holoville.HOTween.HOTween.To(mobContainer.transform, 0.2f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(400.0f, 150.0f, mobContainer.transform.localPosition.z)).Ease(Holoville.HOTween.EaseType.EaseOutCubic));
			while (!_tweener.isComplete) {
				yield return new WaitForEndOfFrame();
			}
			mobContainer.gameObject.SetActive (false);
		}

		// Holds the final pose for 0.5 s before passing both callbacks to the base class's
		// CoResultAnimation.
		yield return new WaitForSeconds (0.5f);

		yield return StartCoroutine (base.CoResultAnimation(type, onShowResultCallback, onShowScoreCallback));	
	}
}
