/*
 * Plays the double-steal cut-in. Setup must run before Play: on first use it takes one avatar from
 * the shared pool, then builds the commentary with the runner's name in NGUI colour tags, picks
 * the enemy or my-team backgrounds, and resets the frames, banner, thunder strips, avatar
 * container and effects to their start states. Play stores a callback and starts a coroutine that
 * waits for the avatar's atlas and then runs four timed stages: banner slide, thunder, a run
 * across the screen and a slide into the base. It then closes the frames, hides the effects,
 * invokes the callback and releases the avatar.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;


/// <summary>
/// ダブルスチールアニメーションを操作するスクリプト.
/// </summary>
public class DoubleStealAnimation : BaseScript
{
	/// <summary>ダブルスチール後に呼ばれるコールバック</summary>
	public delegate void OnBaseGameAnimationComplete();

	/// <summary>ダブルスチールさせるプレイヤーを生成するプレハブ</summary>
	[SerializeField]
	private PlayerAvatarAnimation _avatarPrefab;

	/// <summary>プレイヤーの深度</summary>
	[SerializeField]
	private UIWidget _playerDepth;

	/// <summary>プレイヤーアバターの親</summary>
	[SerializeField]
	private GameObject _avatarContainer;

	/// <summary>ダブルスチールアニメのベースオブジェクト</summary>
	[SerializeField]
	private GameObject _base;

	/// <summary>ダブルスチール文字オブジェクト</summary>
	[SerializeField]
	private GameObject _doubleSteelFront;

	/// <summary>スタジアム上部の移動するViewportオブジェクト</summary>
	[SerializeField]
	private Transform _viewportTop;

	/// <summary>スタジアム下部の移動するViewportオブジェクト</summary>
	[SerializeField]
	private Transform _viewportBottom;

	/// <summary>スタジアム上部の固定のオブジェクト</summary>
	[SerializeField]
	private Transform _frameTop;

	/// <summary>スタジアム下部の固定のオブジェクト</summary>
	[SerializeField]
	private Transform _frameBottom;

	/// <summary>雷エフェクトのオブジェクト</summary>
	[SerializeField]
	private GameObject _upperThunder;

	/// <summary>雷エフェクトのオブジェクト</summary>
	[SerializeField]
	private GameObject _lowerThunder;

	/// <summary>ダブルスチール成功の文字オブジェクト</summary>
	[SerializeField]
	private GameObject _doubleStealText;

	/// <summary>吹き出しアニメーション</summary>
	[SerializeField]
	private GameObject _serifRoot;

	/// <summary>砂塵エフェクトのオブジェクト</summary>
	[SerializeField]
	private GameObject _runDustEffect;

	/// <summary>砂塵エフェクトのオブジェクト</summary>
	[SerializeField]
	private GameObject _slidingDustEffect;

	/// <summary>走者オーラエフェクトのオブジェクト</summary>
	[SerializeField]
	private ParticleSystem _runnerEffect;

	/// <summary>配役：コメンタリー</summary>
	[SerializeField]
	private UILabel _commentary;

	/// <summary>上部の配役：背景</summary>
	[SerializeField]
	private UISprite _runnerUpperBG;

	/// <summary>下部の配役：背景</summary>
	[SerializeField]
	private UISprite _runnerLowerBG;

	/// <summary>ラインエフェクトのコントローラー</summary>
	[SerializeField]
	private AbilityUpLineController _lineController;


	/// <summary>
	/// _player is fetched from the pool on the first Setup and reused by later ones; _callback
	/// holds the Play argument until the coroutine ends.
	/// </summary>
	private PlayerAvatarAnimation _player; 			// 走者プレイヤー
	private readonly float _closeTime = 0.15f;		// 演出を閉じる時間
	private OnBaseGameAnimationComplete _callback;	// アニメーション終了後に呼ばれるコールバック

	/// <summary>ダブルスチールのセットアップ(アニメーション前準備).</summary>
	/// <param name="runnerName">走者の名前</param>
	public void Setup(bool isBattingTurn, string runnerName, PlayerAvatarAnimationData defender)
	{
		// The first call registers the prefab with the pool at an initial count of 1 and takes the
		// single avatar this cut-in uses.
		if (_player == null) 
		{
			Singleton<PoolingManager>.Instance.AddPoolingObject<PlayerAvatarAnimation>(
				_avatarPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
			_player = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}


		// NGUI colour tags: the name is drawn in red, [-] restores the previous colour and
		// [000000] makes the text after it black. For example "Runner" becomes "[FF0000]Runner[-]
		// [000000]", which is then placed into the localized format string.
		runnerName = "[FF0000]" + runnerName + "[-] [000000]";
		var commentary = string.Format (Localization.instance.Get("game_cutin_steal_third_commentary"), runnerName);
		_commentary.text = commentary;
		// Both backgrounds use the same sprite: the enemy one when isBattingTurn is true, the
		// my-team one otherwise.
		_runnerUpperBG.spriteName = isBattingTurn ? "img_change_bg_enemy" : "img_change_bg_myteam";
		_runnerLowerBG.spriteName = isBattingTurn ? "img_change_bg_enemy" : "img_change_bg_myteam";

		// Frames open to y ±165 here, and z is forced to 0 on the viewports; the closing step
		// tweens them back to y 0.
		_viewportTop.localPosition = new Vector3(_viewportTop.localPosition.x, 165f, 0f);
		_viewportBottom.localPosition = new Vector3(_viewportBottom.localPosition.x, -165f, 0f);
		_frameTop.localPosition = new Vector3(0f, 165f, 0f);
		_frameBottom.localPosition = new Vector3(0f, -165f, 0f);

		// The banner starts at x +1000 on the batting turn and at -1000 otherwise, keeping its y;
		// stage one tweens x to 0.
		_base.transform.localPosition = isBattingTurn ? new Vector3(1000f, _base.transform.localPosition.y, 0f) : new Vector3(-1000f, _base.transform.localPosition.y, 0f);

		// The thunder strips start off-screen on opposite sides, upper at the left and lower at
		// the right, and both tween to the origin in stage two.
		_upperThunder.transform.localPosition = new Vector3(-1000, 0, 0);
		_lowerThunder.transform.localPosition = new Vector3(1000, 0, 0);

		_player.SetUp(defender);
		_player.transform.parent = _avatarContainer.transform;
		_player.transform.localPosition = Vector3.zero;
		// Avatar scale 1.8 inside a container scaled 2 gives an overall 3.6 on x and y. The later
		// stages change only the container's scale.
		_player.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
		_player.transform.localRotation = Quaternion.Euler(Vector3.zero);
		_player.renderQueueAdjuster.targetWidget = _playerDepth;
		// Fixes the face to Angry for the whole sequence.
		_player.isStaticFace = true;
		_player.face = PlayerAvatarAnimation.Face.Angry;
		_player.direction = PlayerAvatarAnimation.Direction.FrontLeft;

		// The container starts large at (150, -150) and hidden; stage one shows it in place.
		_avatarContainer.transform.localPosition = new Vector3(150f, -150f, 0f);
		_avatarContainer.transform.localScale = new Vector3(2f, 2f, 1f);

		// Clears the aura particles and stops the line effect so that nothing from a previous run
		// is left on screen.
		_runnerEffect.Clear();
		_lineController.Stop();
		_avatarContainer.SetActive(false);
		_base.SetActive(true);
		_doubleSteelFront.gameObject.SetActive(true);
		_doubleStealText.SetActive(false);
		_runnerEffect.gameObject.SetActive(false);
		_runDustEffect.SetActive(false);
		_slidingDustEffect.SetActive(false);
		_serifRoot.SetActive(false);
	}

	/// <summary>アニメーションの処理を開始する.</summary>
	public void Play(OnBaseGameAnimationComplete callback = null)
	{
		_callback = callback;
		StartCoroutine(CoPlayAnimation());
	}

	/// <summary>アニメーションを処理するコルーチン.</summary>
	private IEnumerator CoPlayAnimation()
	{
		// 本人のアトラスがロードするのを待つ
		var isUpdateAtlas = true;
		// The lambda clears the flag when the atlas is ready, and the loop yields one frame at a
		// time until then.
		_player.UpdateAtlas(() => { 
			isUpdateAtlas = false;
		});
		while (isUpdateAtlas) {
			yield return 0;
		}

		// The aura is turned on and played only once the atlas is ready.
		_runnerEffect.gameObject.SetActive(true);
		_runnerEffect.Play();

		// Keeps the y that Setup left and moves only x to 0.
		var baseTarget = new Vector3(0f, _base.transform.localPosition.y, 0f);

		// アニメーション１つ目
		_player.Play(PlayerAvatarAnimation.AnimationName.Stand, PlayerAvatarAnimation.Direction.FrontLeft);
		_avatarContainer.SetActive(true);
		Move(_base.transform, 0.1f, baseTarget, EaseType.EaseInCubic);
		// Stage one waits 0.15 s, a little longer than the 0.1 s banner tween.
		yield return new WaitForSeconds(0.15f);

		// アニメーション２つ目
		Singleton<SoundManager>.Instance.PlaySE(SeId.BlastOff);
		Singleton<SoundManager>.Instance.PlaySE(SeId.Thunder);
		Move(_upperThunder.transform, 0.15f, Vector3.zero, EaseType.EaseInCubic);
		Move(_lowerThunder.transform, 0.15f, Vector3.zero, EaseType.EaseInCubic);

		yield return new WaitForSeconds(0.5f);
		// After the thunder holds 0.5 s, the container drops from y -150 to -500 in 0.2 s, taking
		// the large avatar off the bottom.
		Move(_avatarContainer.transform, 0.2f, new Vector3(150f, -500, 0), EaseType.EaseInCubic);
		yield return new WaitForSeconds(0.2f);

		// アニメーション３つ目
		_runDustEffect.SetActive(true);
		// Stage three snaps the container to scale 0.4 at (750, 180) and runs it to x -750 over
		// 0.8 s. The run sound plays 0.4 s in, and the stage waits 1.0 s in all, so the tween is
		// done.
		_avatarContainer.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
		_avatarContainer.transform.localPosition = new Vector3(750, 180, 0);
		_player.Play(PlayerAvatarAnimation.AnimationName.Run);
		Move(_avatarContainer.transform, 0.8f, new Vector3(-750f, 180, 0), EaseType.EaseInCubic);
		yield return new WaitForSeconds(0.4f);
		Singleton<SoundManager>.Instance.PlaySE(SeId.GameRunnerRun);
		yield return new WaitForSeconds(0.6f);

		// アニメーション４つ目
		_runDustEffect.SetActive(false);
		// Stage four restarts from (450, 90) at scale 1.1 and slides to (50, 124) in 0.4 s, with
		// the sliding sound at 0.2 s.
		_slidingDustEffect.gameObject.SetActive(true);
		_avatarContainer.transform.localPosition = new Vector3(450, 90, 0);
		_avatarContainer.transform.localScale = new Vector3(1.1f, 1.1f, 1f);
		_player.direction = PlayerAvatarAnimation.Direction.FrontLeft;
		_player.Play(PlayerAvatarAnimation.AnimationName.Sliding);

		Move(_avatarContainer.transform, 0.4f, new Vector3(50f, 124, 0), EaseType.EaseInCubic);
		yield return new WaitForSeconds(0.2f);
		Singleton<SoundManager>.Instance.PlaySE(SeId.Sliding);

		yield return new WaitForSeconds(0.2f);
		// Expects an Animation component on the container itself, since Setup adds none.
		_avatarContainer.GetComponent<Animation>().Play();
		_lineController.Play(AbilityUpLineController.LineType.Radiation);
		_doubleStealText.SetActive(true);
		_serifRoot.SetActive(true);
		// The success text, speech bubble and radiating lines are held for 1.3 s.
		yield return new WaitForSeconds(1.3f);

		// アニメーション終わり
		var viewportTopTarget    = new Vector3(_viewportTop.localPosition.x, 0f, 0f);
		var viewportBottomTarget = new Vector3(_viewportBottom.localPosition.x, 0f, 0f);
		var topTarget            = Vector3.zero;
		var bottomTarget         = Vector3.zero;

		// The bubble and lines are removed before the frames close.
		_serifRoot.SetActive(false);
		_lineController.Stop();
		// All four parts close from ±165 to 0 over _closeTime.
		Move(_viewportTop.transform,    _closeTime, viewportTopTarget,    EaseType.EaseInCubic);
		Move(_viewportBottom.transform, _closeTime, viewportBottomTarget, EaseType.EaseInCubic);
		Move(_frameTop.transform,       _closeTime, topTarget,            EaseType.EaseInCubic);
		Move(_frameBottom.transform,    _closeTime, bottomTarget,         EaseType.EaseInCubic);

		yield return new WaitForSeconds(_closeTime);

		// The aura particle object is left active here; the next Setup clears it and hides it.
		_base.SetActive(false);
		_runDustEffect.SetActive(false);
		_slidingDustEffect.SetActive(false);
		_doubleStealText.SetActive(false);
		_doubleSteelFront.gameObject.SetActive(false);
	
		// Cleared after the call, so the callback runs once per Play.
		if (_callback != null) {
			_callback(); _callback = null;
		}

		// The avatar is released after the callback has run.
		_player.Release();
	}

	/// <summary>
	/// Same tween helper as the other cut-ins, but with EaseInCubic as the default easing.
	/// </summary>
	void Move(Transform target, float duration, Vector3 targetPosition, EaseType easetype = EaseType.EaseInCubic)
	{
		HOTween.To(target, duration, new TweenParms().Prop("localPosition", targetPosition).
			Ease(easetype));
	}
}
