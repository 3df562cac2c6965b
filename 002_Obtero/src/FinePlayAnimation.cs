/*
 * Plays the fine-play cut-in, where a fielder runs, jumps and either catches the ball or misses
 * it. Setup records the success and turn flags, builds the commentary from a success or fail
 * string with the fielder's name coloured by turn, picks the ball clip and backgrounds, and resets
 * the frames, banner, thunder, avatar and effects. Play stores a callback and starts a coroutine
 * that waits for the atlas and then runs the stages: fence and banner, thunder with the run, the
 * jump, the ball and landing, and a success or fail ending. It then closes the frames and invokes
 * the callback. The coroutine reads the fields Setup fills, so Setup must run first.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;


/// <summary>
/// ファインプレーアニメーションを操作するスクリプト.
/// </summary>
public class FinePlayAnimation : BaseScript
{
	/// <summary>ファインプレー後に呼ばれるコールバック</summary>
	public delegate void OnBaseGameAnimationComplete();

	/// <summary>ファインプレーさせるプレイヤーを生成するプレハブ</summary>
	[SerializeField]
	private PlayerAvatarAnimation _avatarPrefab;

	/// <summary>プレイヤーの深度</summary>
	[SerializeField]
	private UIWidget _playerDepth;

	/// <summary>プレイヤーアバターの親</summary>
	[SerializeField]
	private GameObject _avatarContainer;

	/// <summary>ファインプレーアニメのベースオブジェクト</summary>
	[SerializeField]
	private GameObject _base;

	/// <summary>ファインプレー文字オブジェクト</summary>
	[SerializeField]
	private GameObject _finePlayFront;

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

	/// <summary>ファインプレー成功の文字オブジェクト</summary>
	[SerializeField]
	private GameObject _finePlayText;

	/// <summary>ジャンプ文字オブジェクト</summary>
	[SerializeField]
	private GameObject _jumpText;

	/// <summary>ボールオブジェクト</summary>
	[SerializeField]
	private GameObject _ball;
	
	/// <summary>吹き出しアニメーション</summary>
	[SerializeField]
	private GameObject _serifRoot;

	/// <summary>砂塵エフェクトのオブジェクト</summary>
	[SerializeField]
	private GameObject _runDustEffect;

	/// <summary>砂塵エフェクトのオブジェクト</summary>
	[SerializeField]
	private GameObject _catchDustEffect;

	/// <summary>フェンスオブジェクト</summary>
	[SerializeField]
	private GameObject _fence;

	/// <summary>選手オーラエフェクトのオブジェクト</summary>
	[SerializeField]
	private ParticleSystem _defenderEffect;

	/// <summary>配役：コメンタリー</summary>
	[SerializeField]
	private UILabel _commentary;

	/// <summary>上部の配役：守備側背景</summary>
	[SerializeField]
	private UISprite _defenderUpperBG;

	/// <summary>下部の配役：守備側背景</summary>
	[SerializeField]
	private UISprite _defenderLowerBG;

	/// <summary>ラインエフェクトのコントローラー</summary>
	[SerializeField]
	private AbilityUpLineController _lineController;

	/// <summary>打ったボールのアニメーション</summary>
	[SerializeField]
	private Animation _ballAnimation;


	/// <summary>
	/// _isSuccess picks the commentary, the ball clip and the ending branch. _isBattingTurn picks
	/// the name colour, the backgrounds and the banner side, and decides whether the crowd cheer
	/// plays.
	/// </summary>
	private bool 			_isSuccess;				// 成功したか（成功して返球、失敗してヒット）
	private bool 			_isBattingTurn;			// 攻撃側のターンか
	private string 			_ballAnimationName;		// ボールのアニメーション名
	private PlayerAvatarAnimation _player; 				// 守備プレイヤー
	private readonly float	_closeTime = 0.15f;		// 演出を閉じる時間
	private OnBaseGameAnimationComplete _callback;	// アニメーション終了後に呼ばれるコールバック

	/// <summary>ファインプレーのセットアップ(アニメーション前準備).</summary>
	/// <param name="defenderName">守備選手の名前</param>
	public void Setup(bool isBattingTurn, bool isSuccess, string defenderName, PlayerAvatarAnimationData defender)
	{
		// On the first call the prefab is registered with the pool at an initial count of 1 and
		// one avatar is taken; later calls reuse it.
		if (_player == null) 
		{
			Singleton<PoolingManager>.Instance.AddPoolingObject<PlayerAvatarAnimation>(
				_avatarPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
			_player = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		}


		_isBattingTurn = isBattingTurn;
		_isSuccess = isSuccess;

		// The name is blue on the batting turn and red otherwise; for example "Name" becomes
		// "[0000FF]Name[-] [000000]", and [-] with [000000] turn the text after it black.
		defenderName = isBattingTurn ? "[0000FF]" + defenderName + "[-] [000000]" : "[FF0000]" + defenderName + "[-] [000000]";
		// Picks the success or the fail localized format, with the coloured name placed at its
		// argument.
		_commentary.text = _isSuccess ? string.Format(Localization.instance.Get("game_cutin_fineplay_success_commentary"), defenderName) : string.Format(Localization.instance.Get("game_cutin_fineplay_fail_commentary"), defenderName);

		// These clip names are passed to _ballAnimation.Play after the jump, so that Animation
		// must hold clips with these names.
		_ballAnimationName = _isSuccess ? "FinePlayBallSuccessAnimation" : "FinePlayBallFailAnimation";
		_defenderUpperBG.spriteName = isBattingTurn ? "img_change_bg_enemy" : "img_change_bg_myteam";
		_defenderLowerBG.spriteName = isBattingTurn ? "img_change_bg_enemy" : "img_change_bg_myteam";

		_viewportTop.localPosition = new Vector3(_viewportTop.localPosition.x, 165f, 0f);
		_viewportBottom.localPosition = new Vector3(_viewportBottom.localPosition.x, -165f, 0f);
		_frameTop.localPosition = new Vector3(0f, 165f, 0f);
		_frameBottom.localPosition = new Vector3(0f, -165f, 0f);

		// The banner starts at x +1000 on the batting turn and at -1000 otherwise, and slides to x
		// 0 in stage one.
		_base.transform.localPosition = isBattingTurn ? new Vector3(1000f, _base.transform.localPosition.y, 0f) : new Vector3(-1000f, _base.transform.localPosition.y, 0f);

		_upperThunder.transform.localPosition = new Vector3(-1000, 0, 0);
		_lowerThunder.transform.localPosition = new Vector3(1000, 0, 0);

		_player.SetUp(defender);
		_player.transform.parent = _avatarContainer.transform;
		_player.transform.localPosition = Vector3.zero;
		_player.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
		_player.transform.localRotation = Quaternion.Euler(Vector3.zero);
		_player.renderQueueAdjuster.targetWidget = _playerDepth;
		_player.isStaticFace = true;
		_player.face = PlayerAvatarAnimation.Face.Angry;
		_player.direction = PlayerAvatarAnimation.Direction.FrontLeft;
		// Stand is set here, before the atlas wait; stage three replaces it with Run.
		_player.Play(PlayerAvatarAnimation.AnimationName.Stand);

		// The container starts small (0.4) at (750, 180) on the right and hidden; stage two shows
		// it.
		_avatarContainer.transform.localPosition = new Vector3(750f, 180f, 0f);
		_avatarContainer.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
		_avatarContainer.transform.localRotation = Quaternion.Euler(Vector3.zero);

		// Clears the aura particles and the line effect, and hides every stage object so a new run
		// starts from the same state.
		_defenderEffect.Clear();
		_lineController.Stop();
		_avatarContainer.SetActive(false);
		_ball.SetActive(false);
		_catchDustEffect.SetActive(false);
		_base.SetActive(true);
		_defenderEffect.gameObject.SetActive(false);
		_finePlayFront.gameObject.SetActive(true);
		_finePlayText.SetActive(false);
		_jumpText.SetActive(false);
		_runDustEffect.SetActive(false);
		_serifRoot.SetActive(false);
		_fence.SetActive(false);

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
		_player.UpdateAtlas(() => { 
			isUpdateAtlas = false;
		});
		while (isUpdateAtlas) {
			yield return 0;
		}


		var baseTarget = new Vector3(0f, _base.transform.localPosition.y, 0f);

		// アニメーション１つ目
		_fence.SetActive(true);
		// Uses Move's default EaseInCubic; the stage waits 0.15 s for the 0.1 s slide.
		Move(_base.transform, 0.1f, baseTarget);
		yield return new WaitForSeconds(0.15f);

		// アニメーション２つ目
		Singleton<SoundManager>.Instance.PlaySE(SeId.BlastOff);
		Singleton<SoundManager>.Instance.PlaySE(SeId.Thunder);
		Move(_upperThunder.transform, 0.15f, Vector3.zero, EaseType.EaseInCubic);
		Move(_lowerThunder.transform, 0.15f, Vector3.zero, EaseType.EaseInCubic);

		// The avatar and the run dust appear together with the thunder, with no wait before stage
		// three begins.
		_avatarContainer.SetActive(true);
		_runDustEffect.SetActive(true);

		// アニメーション３つ目
		_player.Play(PlayerAvatarAnimation.AnimationName.Run);
		// The run goes from x 750 to -100 at y 180 over 1 s. The sound plays 0.4 s in, and the
		// stage waits 1.05 s in all, so the tween ends before the jump.
		Move(_avatarContainer.transform, 1f, new Vector3(-100f, 180f, 0), EaseType.EaseInCubic);
		yield return new WaitForSeconds(0.4f);
		Singleton<SoundManager>.Instance.PlaySE(SeId.GameRunnerRun);
		yield return new WaitForSeconds(0.65f);

		// アニメーション４つ目
		_jumpText.SetActive(true);
		_runDustEffect.SetActive(false);
		// Squashes the avatar to y scale 1.2 for 0.08 s as a crouch, then restores 1.8 before the
		// jump pose.
		_player.transform.localScale = new Vector3(1.8f, 1.2f, 1f); 
		yield return new WaitForSeconds(0.08f);
		_player.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
		_player.Play(PlayerAvatarAnimation.AnimationName.JumpCatch);
		// The jump moves up to (-115, 400) in 0.2 s; the pose then holds until 0.5 s has passed.
		Move(_avatarContainer.transform, 0.2f, new Vector3(-115f, 400f, 0), EaseType.EaseInCubic);

		yield return new WaitForSeconds(0.5f);
		_defenderEffect.gameObject.SetActive(true);
		_defenderEffect.Play();
		_jumpText.SetActive(false);
		_fence.SetActive(false);

		_ball.SetActive(true);
		_ballAnimation.Play(_ballAnimationName);

		// Snaps the container to full scale 1.8 below the screen at y -700, rises linearly to -145
		// in 0.3 s, then drifts to -130 over 1.2 s; the wait of 1.3 s covers both.
		_avatarContainer.transform.localPosition = new Vector3(-130f, -700, 0);
		_avatarContainer.transform.localScale = new Vector3(1.8f, 1.8f, 1f);
		Move(_avatarContainer.transform, 0.3f, new Vector3(-130f, -145f, 0), EaseType.Linear);
		yield return new WaitForSeconds(0.3f);
		Move(_avatarContainer.transform, 1.2f, new Vector3(-130f, -130f, 0), EaseType.Linear);
		yield return new WaitForSeconds(1.3f);

		// On success: mitt sound, a 0.03 s hop to y -52, success text and radiating lines, plus
		// the cheer only when it is not the batting turn. On failure: throw sound and a hop to y
		// -60, with no text or lines.
		if (_isSuccess) {
			Singleton<SoundManager>.Instance.PlaySE(SeId.GameCatcherMittShort);
			Move(_avatarContainer.transform, 0.03f, new Vector3(-130f, -52f, 0), EaseType.Linear);
			yield return new WaitForSeconds(0.03f);
			_finePlayText.SetActive(true);
			_lineController.Play(AbilityUpLineController.LineType.Radiation);
			if (!_isBattingTurn) {
				Singleton<SoundManager>.Instance.PlaySE(SeId.AudienceCheer);
			}
		} else {
			Singleton<SoundManager>.Instance.PlaySE(SeId.GamePitcherThrow);
			Move(_avatarContainer.transform, 0.03f, new Vector3(-130f, -60f, 0), EaseType.Linear);
			yield return new WaitForSeconds(0.03f);
		}

		// The speech bubble shows in both branches and is held for 1.5 s.
		_serifRoot.SetActive(true);
		yield return new WaitForSeconds(1.5f);

		// アニメーション終わり
		var viewportTopTarget    = new Vector3(_viewportTop.localPosition.x, 0f, 0f);
		var viewportBottomTarget = new Vector3(_viewportBottom.localPosition.x, 0f, 0f);
		var topTarget            = Vector3.zero;
		var bottomTarget         = Vector3.zero;

		// Removes the bubble and lines, then closes the frames from ±165 to 0 over _closeTime.
		_serifRoot.SetActive(false);
		_lineController.Stop();
		Move(_viewportTop.transform,    _closeTime, viewportTopTarget,    EaseType.EaseInCubic);
		Move(_viewportBottom.transform, _closeTime, viewportBottomTarget, EaseType.EaseInCubic);
		Move(_frameTop.transform,       _closeTime, topTarget,            EaseType.EaseInCubic);
		Move(_frameBottom.transform,    _closeTime, bottomTarget,         EaseType.EaseInCubic);

		yield return new WaitForSeconds(_closeTime);

		// The defender aura object stays active here; the next Setup clears it and hides it.
		_ball.SetActive(false);
		_catchDustEffect.SetActive(false);
		_base.SetActive(false);
		_finePlayText.SetActive(false);
		_finePlayFront.gameObject.SetActive(false);

		// Cleared after the call, so the callback runs once per Play.
		if (_callback != null) {
			_callback(); _callback = null;
		}

		for (int i = 0; i < 2; i++) {
			_player.Release();
		}
	}

	/// <summary>
	/// Tween helper for localPosition; when no easing is given it uses EaseInCubic, as in the
	/// stage-one banner move.
	/// </summary>
	void Move(Transform target, float duration, Vector3 targetPosition, EaseType easetype = EaseType.EaseInCubic)
	{
		HOTween.To(target, duration, new TweenParms().Prop("localPosition", targetPosition).
			Ease(easetype));
	}
}
