/*
 * Plays the own-turn cut-in. Setup places a pooled player avatar in its container, fills the name
 * label and moves the background panels and the letterbox bars to their start positions; Play then
 * runs a timed coroutine. The coroutine slides the panels in from x -1000, drifts them to x 10
 * over one second and closes the top and bottom viewport and frame bars to y 0. It then hides the
 * panels, calls the completion callback and releases the avatar. Setup must come before Play
 * because the coroutine uses the avatar that Setup fetches.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Obtero.Models.Data;
using Holoville.HOTween.Core;

public class MyTurnAnimation : Beltelio.Scene.BaseScript
{
	public delegate void OnBaseGameAnimationComplete();

	[SerializeField] private PlayerAvatarAnimation	_avatarPrefab;
	[SerializeField] private GameObject				_avatarContainer;
	[SerializeField] private UIWidget				_playerDepth;
	[SerializeField] private GameObject				_base;
	[SerializeField] private GameObject				_changeFront;
	[SerializeField] private ParticleSystem			_speedEffect;

	[SerializeField] private Transform				_viewportTop;
	[SerializeField] private Transform				_viewportBottom;

	[SerializeField] private Transform				_frameTop;
	[SerializeField] private Transform				_frameBottom;

	[SerializeField] private UILabel				_myName;

	private PlayerAvatarAnimation _player;
	private OnBaseGameAnimationComplete _callback;

	/// <summary>
	/// Sets how long the bars take to close. The coroutine waits a separate hard-coded 0.15 seconds
	/// afterwards, so changing only this value shifts when the panels hide relative to the end of
	/// the bar motion.
	/// </summary>
	private float _closeTime = 0.15f;

	/// <summary>
	/// Tweens only localPosition. HOTween.To starts the tween, and this method returns without
	/// waiting for it to finish.
	/// </summary>
	void Move(Transform target, float duration, Vector3 targetPosition, EaseType easetype)
	{
		HOTween.To(target, duration, new Holoville.HOTween.TweenParms().
			Prop("localPosition", targetPosition).
			Ease(easetype));
	}

	/// <summary>
	/// The avatar is taken from the pool once and reused on later Setups; Play releases its bone
	/// animation at the end, and the avatar stays for the next Setup.
	/// </summary>
	public void Setup(string myName, PlayerAvatarAnimationData playerAvatarData)
	{
		if ( _player == null )
		{
			_player = Beltelio.Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}

		// myName is substituted into the localized format string.
		_myName.text = string.Format(Localization.instance.Get("game_cutin_myturn_label"), myName);
		_player.SetUp(playerAvatarData);
		// The avatar is reset to a fixed pose on each Setup: parented at the container's origin,
		// unscaled and unrotated, facing front-left and standing, with its render order following
		// _playerDepth.
		_player.transform.parent					= _avatarContainer.transform;
		_player.transform.localPosition				= Vector3.zero;
		_player.transform.localScale				= Vector3.one;
		_player.transform.localRotation				= Quaternion.Euler(Vector3.zero);
		_player.renderQueueAdjuster.targetWidget	= _playerDepth;
		_player.direction = PlayerAvatarAnimation.Direction.FrontLeft;
		_player.Play(PlayerAvatarAnimation.AnimationName.Stand);

		_base.SetActive(true);
		_changeFront.SetActive(true);
		// Both panels are activated and start 1000 units to the left so the coroutine can slide
		// them to x 0.
		_base.transform.localPosition = new Vector3(-1000, 0f, 0f);
		_changeFront.transform.localPosition = new Vector3(-1000, 0f, 0f);

		_speedEffect.Clear();
		_speedEffect.gameObject.SetActive(false);

		// The bars start open at y 165 and y -165, keeping their x and z; the coroutine closes
		// them to y 0.
		_viewportTop.localPosition		= new Vector3(_viewportTop.localPosition.x,		165f, _viewportTop.localPosition.z);
		_viewportBottom.localPosition	= new Vector3(_viewportBottom.localPosition.x,	-165f, _viewportBottom.localPosition.z);

		_frameTop.localPosition			= new Vector3(0, 165f, 0);
		_frameBottom.localPosition		= new Vector3(0, -165f, 0);
	}

	public override void Init()
	{
		base.Init();
	}

	public void Play(OnBaseGameAnimationComplete callback = null)
	{
		// The callback is stored in a field rather than passed to the coroutine, and it is invoked
		// once at the end and then cleared.
		_callback = callback;
		StartCoroutine(CoPlayAnimation());
	}

	private IEnumerator CoPlayAnimation()
	{
		// Waits one frame before any motion starts.
		yield return 0;

		_speedEffect.gameObject.SetActive(true);
		_speedEffect.Play();
		_player.Play(PlayerAvatarAnimation.AnimationName.BatterPose);

		// Timeline: a 0.1 s slide to x 0, a 1 s linear drift to x 10, then a 0.15 s bar close. The
		// callback therefore comes about 1.25 s after the first frame.
		HOTween.To(_base.transform, 0.1f, new Holoville.HOTween.TweenParms().
			Prop("localPosition", new Vector3(0, 0, 0)).
			Ease(EaseType.EaseOutCubic));

		HOTween.To(_changeFront.transform, 0.1f, new Holoville.HOTween.TweenParms().
			Prop("localPosition", new Vector3(0, 0, 0)).
			Ease(EaseType.EaseOutCubic));

		yield return new WaitForSeconds(0.1f);

		HOTween.To(_base.transform, 1f, new Holoville.HOTween.TweenParms().
			Prop("localPosition", new Vector3(10, 0, 0)).
			Ease(EaseType.Linear));

		HOTween.To(_changeFront.transform, 1f, new Holoville.HOTween.TweenParms().
			Prop("localPosition", new Vector3(10, 0, 0)).
			Ease(EaseType.Linear));

		yield return new WaitForSeconds(1f);

		Vector3 topTarget = Vector3.zero;
		Vector3 bottomTarget = Vector3.zero;
		Vector3 viewportTopTarget = new Vector3(_viewportTop.localPosition.x, 0f, _viewportTop.localPosition.z);
		Vector3 viewportBottomTarget = new Vector3(_viewportBottom.localPosition.x, 0f, _viewportBottom.localPosition.z);

		Move(_viewportTop.transform,		_closeTime, viewportTopTarget,	EaseType.EaseInCubic);
		Move(_viewportBottom.transform,		_closeTime, viewportBottomTarget,	EaseType.EaseInCubic);

		Move(_frameTop.transform,		_closeTime, topTarget,	EaseType.EaseInCubic);
		Move(_frameBottom.transform,	_closeTime, bottomTarget,	EaseType.EaseInCubic);

		yield return new WaitForSeconds(0.15f);

		// The panels are hidden before the callback runs.
		_base.SetActive(false);
		_changeFront.gameObject.SetActive(false);

		if ( _callback != null ){
			_callback();
			_callback=null;
		}

		// The release follows the callback, so the callback still runs while the avatar is in
		// place.
		_player.Release();
	}
}
