/*
 * Plays a single-runner opening using the user's own avatar in school uniform. Setup places it at
 * x = -450 and hides the dirt, the sweat and the bike tire. Play waits a frame, hides the mob,
 * then scripts a run to x = 100, a fall, the logo and dirt effect, and a slide of the avatar
 * container. At the end, the script calls LoadingStart itself, which hides the logo and brings the
 * runner onto the start marker as the loading display appears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio.Scene;
using Obtero.Models.Data;

public class StartTutorialAnimation : StartAnimationBase 
{
	[SerializeField]
	private StartPlayerAvatarController _playerAvatarController;

	[SerializeField]
	private StartLodingAnimation _startLodingAnimation;

	[SerializeField]
	private Animation _logoAnimation;

	[SerializeField]
	private UIWidget _depthTarget;

	[SerializeField]
	private GameObject _bgContainer;

	[SerializeField]
	private LoopSlideObject _embankment;

	[SerializeField]
	private LoopSlideObject _river;

	[SerializeField]
	private LoopSlideObject _town;

	[SerializeField]
	private ParticleSystem _dirtEffect;

	[SerializeField]
	private GameObject _mob;

	[SerializeField]
	private GameObject _bikeTire;

	[SerializeField]
	private ParticleSystem _sweat;

	[SerializeField]
	private GameObject _tips;

	public override void Awake()
	{
		// The scene file's runner along the loading bar was the player's own avatar.
		_mainAvatarController = _playerAvatarController;
		base.Awake();
	}

	public override void Setup(StartAnimation.OnCompleteDelegate callback)
	{
		base.Setup(callback);

		var myAvatarAnimationData = MyUserData.Instance.GetMyAvatarAnimationData ();

		this._playerAvatarController.Setup (myAvatarAnimationData.avatarId, myAvatarAnimationData.gender, this._depthTarget, PlayerAvatarAnimationData.CostumeType.SchoolUniform);
		this._playerAvatarController.Play (PlayerAvatarAnimation.AnimationName.Run);
		// Only x is changed, so the scene's y and z are kept.
		this._playerAvatarController.transform.localPosition = new Vector3(-450f, this._playerAvatarController.transform.localPosition.y, this._playerAvatarController.transform.localPosition.z);

		this._dirtEffect.gameObject.SetActive(false);
		this._dirtEffect.Clear();

		this._sweat.gameObject.SetActive(false);
		this._sweat.Clear();

		_bikeTire.SetActive(false);
	}

	public override void Play()
	{
		base.Play ();

		StartCoroutine (CoWait ());
	}

	private IEnumerator CoWait()
	{
		// The wait pushes the mob change to the next frame, after Play returns.
		yield return null;

		this._mob.SetActive(false);

		StartCoroutine (CoDefaultAnimation ());
	}

	public override void Stop()
	{
		this._playerAvatarController.Stop ();

		base.StopAllCoroutines ();
	}

	private IEnumerator CoDefaultAnimation()
	{
		var position = _playerAvatarController.transform.localPosition;

		yield return new WaitForSeconds(0.5f);

		this._sweat.gameObject.SetActive(true);
		this._sweat.Play();

		// The tween starts after the 0.5 second wait and lasts 3 seconds, so it finishes as the
		// container slide begins: 1.8 + 0.4 + 0.8 = 3.0 seconds.
		var tweener = HOTween.To(this._playerAvatarController.transform, 3.0f, new TweenParms().Prop("localPosition", new Vector3(100f, position.y, position.z)).Ease(EaseType.EaseOutSine));

		yield return new WaitForSeconds(1.8f);

		// The fall plays while the walk tween is still moving the runner.
		this._playerAvatarController.Play(PlayerAvatarAnimation.AnimationName.FallOut);

		this._sweat.gameObject.SetActive(false);
		this._sweat.Stop();
		this._sweat.Clear();

		yield return new WaitForSeconds(0.4f);

		_logoAnimation.gameObject.SetActive(true);
		_logoAnimation.Play("TopLogoShowAnimation");

		this._dirtEffect.gameObject.SetActive(true);
		this._dirtEffect.Play();

		yield return new WaitForSeconds(0.8f);

		// The tweener variable is reused, and only this slide is waited on.
		tweener = HOTween.To(this._avatarContainer.transform, 3.6f, new TweenParms().Prop("localPosition", new Vector3(-600f, 76f, 0f)).Ease(EaseType.Linear));

		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds (0.6f);

		this._sweat.gameObject.SetActive(true);
		this._sweat.Play();

		// LoadingStart calls Stop, which ends this coroutine, and that is harmless because this is
		// its last step; CoLoadingStart is started after the Stop, so it keeps running.
		LoadingStart ();
	}

	public override void LoadingStart()
	{
		base.LoadingStart ();

		Stop ();

		this._logoAnimation.Play("TopLogoHideAnimation");

		StartCoroutine (CoLoadingStart());
	}

	private IEnumerator CoLoadingStart()
	{
		// The 0.3 second delay gives the logo hide clip a head start before the loading display
		// appears.
		yield return new WaitForSeconds(0.3f);

		this._startLodingAnimation.Show();

		this._tips.SetActive(true);

		this._isLoadingStart = true;

		this._mainAvatarController.Play(PlayerAvatarAnimation.AnimationName.Run);

		this._sweat.gameObject.SetActive(true);
		this._sweat.Play();

		// The runner starts 200 local units behind the start marker and follows the marker's 0.8
		// second tween back through OnUpdate, as in the normal start.
		this._progressPosition.position = this._startPosition.position;
		this._progressPosition.localPosition += new Vector3(-200, 0, 0);
		this._mainAvatarController.transform.position = this._progressPosition.position;

		var tweener = HOTween.To(this._progressPosition.transform, 0.8f, new TweenParms().Prop("position", this._startPosition.position).Ease(EaseType.Linear).OnUpdate(() =>
			{
				this._mainAvatarController.transform.position = this._progressPosition.position;
			}));

		while (!tweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		SetProgress(this._progress);
	}
}
