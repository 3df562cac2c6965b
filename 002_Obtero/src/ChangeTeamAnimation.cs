/*
 * Plays the cut-in shown when the teams swap attack and defence. Awake makes sure there are three
 * avatar containers, each with an Animation and a depth widget, and loads the avatar prefab. Setup
 * must run before Play: on first use it takes three avatars from the shared pool, then fills the
 * inning and team labels, parks the banner off-screen on the left or right, opens the stadium
 * frames to y ±165 and puts each avatar into its container. Play stores a callback and starts a
 * coroutine that waits for every avatar's atlas, slides the banner in, starts the text and
 * container animations one after another, closes the frames, then calls the callback and releases
 * the avatars.
 */
using UnityEngine;

using System.Collections.Generic;
using Holoville.HOTween;

using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;

/// <summary>
/// チームの攻守交代アニメーションを操作するスクリプト.
/// </summary>
public class ChangeTeamAnimation : BaseScript
{
	/// <summary>攻守交代したら呼ばれるコールバック</summary>
	public delegate void OnBaseGameAnimationComplete();

	/// <summary>攻守交代アニメさせるプレイヤーを生成するプレハブ</summary>
	#pragma warning disable 649
	[SerializeField]
	private PlayerAvatarAnimation _avatarPrefab;

	/// <summary>プレイヤーアバターの親</summary>
	[SerializeField]
	private List<GameObject> _avatarContainer;

	/// <summary>プレイヤーアバターの親</summary>
	[SerializeField]
	private List<Animation> _avatarContainerAnim;

	/// <summary>プレイヤーの深度</summary>
	[SerializeField]
	private List<UIWidget> _playerDepth;

	/// <summary>攻守交代アニメのベースオブジェクト</summary>
	[SerializeField]
	private GameObject _base;

	/// <summary>チェンジ文字オブジェクト</summary>
	[SerializeField]
	private GameObject _changeFront;

	/// <summary>チェンジ文字背景オブジェクト</summary>
	[SerializeField]
	private GameObject _textBG;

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

	/// <summary>チーム情報</summary>
	[SerializeField]
	private UILabel _teamName;

	/// <summary>回数情報</summary>
	[SerializeField]
	private UILabel _inningName;
	#pragma warning restore 649

	/// <summary>The change team avatars count.</summary>
	public static int ChangeTeamAvatarsCount = 3;

	/// <summary>表示しているプレイヤー</summary>
	private List<PlayerAvatarAnimation> _player = null;

	/// <summary>アニメーション終了後に呼ばれるコールバック</summary>
	private OnBaseGameAnimationComplete _callback;

	/// <summary>演出を閉じる時間</summary>
	private float _closeTime = 0.15f;

	/// <summary>
	/// Tops up the three inspector lists so that each holds ChangeTeamAvatarsCount entries, because
	/// Setup and the coroutine index them 0 to 2 directly. With two containers assigned, the loop
	/// runs once and creates index 2. base.Awake runs after these additions.
	/// </summary>
	public override void Awake()
	{
		// as the prefab filled: a container with its animation and depth widget for each avatar
		for (int i = _avatarContainer.Count; i < ChangeTeamAvatarsCount; i++)
		{
			UIWidget container = NGUITools.AddChild<UIWidget>(gameObject);
			// The same new widget goes into all three lists, so index i in the container,
			// animation and depth lists refers to one object.
			_avatarContainer.Add(container.gameObject); _avatarContainerAnim.Add(container.gameObject.AddComponent<Animation>()); _playerDepth.Add(container);
		}
		// as the prefab filled: the text's background carried its Animation
		if (_textBG.GetComponent<Animation>() == null) _textBG.AddComponent<Animation>();
		// as the prefab filled: the player avatar prefab, which outlives the cut-in (the shared avatar pool keeps copying it)
		_avatarPrefab = Resources.Load<PlayerAvatarAnimation>("PlayerAvatarAnimation");
		base.Awake();
	}

	/// <summary>
	/// Tweens localPosition to the target over duration seconds with the given easing; the tween
	/// starts and the call returns at once, so callers wait with their own yields.
	/// </summary>
	void Move(Transform target, float duration, Vector3 targetPosition, EaseType easetype)
	{
		HOTween.To(target, duration, new TweenParms().Prop("localPosition", targetPosition).
			Ease(easetype));
	}

	/// <summary>攻守交代のセットアップ(アニメーション前準備).</summary>
	public void Setup(bool isMyTeam, string inningName, string teamName, List<PlayerAvatarAnimationData> batters)
	{
		// The pool registration and the fetch of the avatars happen once per instance; later Setup
		// calls reuse the same three avatars.
		if(_player == null)
		{
			// Registers the prefab with an initial count of 1 and the Add shortage behaviour,
			// while three objects are taken just below.
			Singleton<PoolingManager>.Instance.AddPoolingObject<PlayerAvatarAnimation>(
				_avatarPrefab, 1, PoolingManager.ShortageBehaviour.Add, true);
			_player = new List<PlayerAvatarAnimation>();
			for(int i=0; i < ChangeTeamAvatarsCount; i++) 
			{
				_player.Add(Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>());
			}
		}

		_inningName.text = inningName;
		// 相手の攻撃も表記統一
		_teamName.text = string.Format(Localization.instance.Get("game_cutin_team_label"), teamName);

		// Each run resets the three containers to y -200 before their Animations are played.
		_avatarContainer[0].transform.localPosition = new Vector3(0.0f, -200.0f, 0.0f);
		_avatarContainer[1].transform.localPosition = new Vector3(0.0f, -200.0f, 0.0f);
		_avatarContainer[2].transform.localPosition = new Vector3(0.0f, -200.0f, 0.0f);

		_base.SetActive(true);
		_changeFront.SetActive(true);
		// My team's banner and text start at x -1000 and the opponent's at +1000; the coroutine
		// tweens both to x 0, so they slide in from that side.
		if (isMyTeam) {
			_base.transform.localPosition = new Vector3 (-1000f, 0, 0);
			_changeFront.transform.localPosition = new Vector3 (-1000f, 0, 0);
		} else {
			_base.transform.localPosition = new Vector3 (1000f, 0, 0);
			_changeFront.transform.localPosition = new Vector3 (1000f, 0, 0);
		}
		// The text background stays hidden until the coroutine turns it on 0.1 s after the slide
		// begins.
		_textBG.SetActive (false);
		// The viewports keep their x and z and open to y ±165, while the fixed frames are reset
		// fully to (0, ±165, 0); closing later tweens all four to y 0.
		_viewportTop.localPosition = new Vector3(_viewportTop.localPosition.x, 165f, _viewportTop.localPosition.z);
		_viewportBottom.localPosition = new Vector3(_viewportBottom.localPosition.x, -165f, _viewportBottom.localPosition.z);
		_frameTop.localPosition = new Vector3(0f, 165f, 0f);
		_frameBottom.localPosition = new Vector3(0f, -165f, 0f);

		for (int i = 0; i < ChangeTeamAvatarsCount; i++) 
		{
			// With fewer than three batters, the extra avatars are not SetUp again but are still
			// parented, reset and played.
			if(i<batters.Count){
				_player [i].SetUp (batters [i]);
			}
			_player[i].transform.parent = _avatarContainer[i].transform;
			_player[i].transform.localPosition = Vector3.zero;
			_player[i].transform.localScale = Vector3.one;
			_player[i].transform.localRotation = Quaternion.Euler(Vector3.zero);
			// Points each avatar's render-queue adjuster at the matching container widget, so its
			// draw order follows that widget's depth.
			_player[i].renderQueueAdjuster.targetWidget = _playerDepth[i];
			_player[i].direction = PlayerAvatarAnimation.Direction.FrontLeft;
			_player[i].Play(PlayerAvatarAnimation.AnimationName.Stand);
		}
	}

	/// <summary>アニメーションの処理を開始する.</summary>
	public void Play(OnBaseGameAnimationComplete callback = null)
	{
		// The callback is kept in a field because the coroutine invokes it only at the end of the
		// sequence.
		_callback = callback;
		StartCoroutine(CoPlayAnimation());
	}

	/// <summary>アニメーションを処理するコルーチン.</summary>
	private System.Collections.IEnumerator CoPlayAnimation()
	{
		// Avatars are waited on one after another: each UpdateAtlas callback clears its flag, and
		// the loop yields a frame at a time until that happens.
		foreach (var anim in _player) 
		{
			// 他のキャラクタのアトラスがロードするのを待つ
			var isUpdateAtlas = true;
			anim.UpdateAtlas(() => {
				isUpdateAtlas = false;
			});
			while (isUpdateAtlas) {
				yield return 0;
			}
		}
			
		// One more frame passes after all atlases are ready before the poses are set.
		yield return 0;
		// 打者だけ打撃構えを指定
		_player[0].Play(PlayerAvatarAnimation.AnimationName.BatterPose);
		_player[1].Play(PlayerAvatarAnimation.AnimationName.Stand);
		_player[2].Play(PlayerAvatarAnimation.AnimationName.Stand);
		// Banner and text slide to x 0 in 0.1 s. The steps that follow begin at 0.1 s (text
		// background), at 0.2, 0.35 and 0.5 s (containers 0, 1, 2), then hold 0.9 s, so the frames
		// start to close at 1.4 s.
		HOTween.To(_base.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(0f, 0, 0)).Ease(EaseType.EaseOutCubic));
		HOTween.To(_changeFront.transform, 0.1f, new TweenParms().Prop("localPosition", new Vector3(0f, 0, 0)).Ease(EaseType.EaseOutCubic));

		yield return new WaitForSeconds(0.1f);
		_textBG.SetActive(true);
		_textBG.GetComponent<Animation>().Play();

		yield return new WaitForSeconds(0.1f);
		_avatarContainerAnim[0].GetComponent<Animation>().Play();

		yield return new WaitForSeconds(0.15f);
		_avatarContainerAnim[1].GetComponent<Animation>().Play();

		yield return new WaitForSeconds(0.15f);
		_avatarContainerAnim[2].GetComponent<Animation>().Play();
		yield return new WaitForSeconds(0.9f); // 3回目のアニメーションに合わせる

		var topTarget            = Vector3.zero;
		var bottomTarget         = Vector3.zero;
		// The viewports keep x and z and go to y 0, and the frames go to the origin, which closes
		// the ±165 gap over _closeTime.
		var viewportTopTarget    = new Vector3(_viewportTop.localPosition.x, 0f, _viewportTop.localPosition.z);
		var viewportBottomTarget = new Vector3(_viewportBottom.localPosition.x, 0f, _viewportBottom.localPosition.z);

		Move(_viewportTop.transform, _closeTime, viewportTopTarget, EaseType.EaseInCubic);
		Move(_viewportBottom.transform, _closeTime, viewportBottomTarget, EaseType.EaseInCubic);
		Move(_frameTop.transform, _closeTime, topTarget, EaseType.EaseInCubic);
		Move(_frameBottom.transform, _closeTime, bottomTarget, EaseType.EaseInCubic);

		yield return new WaitForSeconds(_closeTime);

		// Hides the banner and text only after the 0.15 s close has finished, so they stay visible
		// while the frames close.
		_base.SetActive(false);
		_changeFront.gameObject.SetActive(false);

		if (_callback != null) 
		{
			// The callback is cleared after it runs, so it fires once per Play.
			_callback(); _callback = null;
		}
		// Each of the three avatars is released after the callback has run.
		for (int i = 0; i < ChangeTeamAvatarsCount; i++) {
			_player [i].Release ();
		}
	}
}
