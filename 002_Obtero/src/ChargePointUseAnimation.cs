/*
 * Plays the special-attack cutscene for a charge-point use. Setup must run first: through a
 * coroutine it resets the frames, fire bursts, labels and sprites, picks the frame and sprite
 * names from the animation type, and waits for the pooled player avatar to finish loading before
 * calling its callback. Show then runs one timed sequence that enlarges the avatar, reveals the
 * skill name, shakes the camera, shows the special-attack typography, pulls the avatar back and
 * fades out before calling its own callback. The avatar is fetched once and kept across setups,
 * and Format asks it to release its bone animation.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Holoville.HOTween;
using Obtero.Models.Data;

/// <summary>
/// スペシャル必殺技演出
/// </summary>
public class ChargePointUseAnimation : Beltelio.Scene.BaseScript {
	/// <summary>
	/// Callback type used both for the end of Setup and for the end of the Show sequence.
	/// </summary>
	public delegate void OnCompleteDelegate();

	#region serialize
	[SerializeField] ColorObject _frame1;
	[SerializeField] ColorObject _frame2;
	[SerializeField] UISprite _specialAttackTypo;
	[SerializeField] DoubleLabel _label;
	[SerializeField] UISprite _labelBack;
	[SerializeField] Transform _fireBurstRed;
	[SerializeField] Transform _fireBurstBlue;
	[SerializeField] ColorObject _txtColor;
	[SerializeField] ColorObject _rect;
	[SerializeField] ChargePointUseSplitTextAnimation _splitAnimation;
	[SerializeField] UIWidget _playerDepthTarget;
	[SerializeField] Transform _playerContainer;
	#endregion

	/// <summary>
	/// Created on the first Setup only and reused afterwards, so a later Setup with different
	/// player data does not load a new avatar.
	/// </summary>
	private PlayerAvatarAnimation _player;
	/// <summary>
	/// Frame shown during Show; null for types other than Red and Blue, which makes Show skip every
	/// frame step.
	/// </summary>
	private ColorObject _currentFrame;
	private EventGameItemLargeData.AnimationType _type;
	/// <summary>
	/// Parking position for the avatar container between Setup and Show; Show moves it back to
	/// zero.
	/// </summary>
	private readonly Vector3 _initAvatarPosition = new Vector3 (-1000, 0, 0);

	public void Setup ( EventGameItemLargeData.AnimationType type, string skillName, PlayerAvatarAnimationData player, OnCompleteDelegate setupComplete ) {
		StartCoroutine (CoSetup (type, skillName, player, setupComplete));
	}

	/// <summary>
	/// setupCount counts pending avatar loads: it becomes 1 only when the avatar is created here
	/// with non-null data, and the SetUp callback brings it back to 0, so the wait near the end
	/// ends at once when the avatar already existed or player is null.
	/// </summary>
	private IEnumerator CoSetup ( EventGameItemLargeData.AnimationType type, string skillName, PlayerAvatarAnimationData player, OnCompleteDelegate setupComplete ) {
		_type = type;

		// アスリートのロードが終わるまで待つ
		int setupCount = 0;
		if (_player == null) {
			_player = SetAvatar (_playerContainer, _playerDepthTarget);
			if (player != null) {
				++setupCount;
				_player.SetUp (player, delegate() {
					--setupCount;
				});
			}
		}
		_player.direction = BaseAvatarAnimation.Direction.FrontLeft;
		_playerContainer.transform.localPosition = _initAvatarPosition;

		// フレーム初期化
		_frame1.gameObject.SetActive(false);
		_frame2.gameObject.SetActive(false);
		_frame1.alpha = 0;
		_frame2.alpha = 0;

		// ファイヤーバーストの初期化
		_fireBurstRed.gameObject.SetActive(false);
		_fireBurstBlue.gameObject.SetActive(false);

		// タイプ別情報
		switch (type) {
		case EventGameItemLargeData.AnimationType.Red :
			_currentFrame = _frame1;
			_specialAttackTypo.spriteName = "special_attack_1";
			_labelBack.spriteName = "special_attack_name_back_1";
			_fireBurstRed.gameObject.SetActive(true);
			break;
		case EventGameItemLargeData.AnimationType.Blue :
			_currentFrame = _frame2;
			_specialAttackTypo.spriteName = "special_attack_2";
			_labelBack.spriteName = "special_attack_name_back_2";
			_fireBurstBlue.gameObject.SetActive(true);
			break;
		default :
			_currentFrame = null;
			_specialAttackTypo.spriteName = "special_attack_3";
			_labelBack.spriteName = "special_attack_name_back_3";
			_fireBurstRed.gameObject.SetActive(true);
			break;
		}

		// 隠しておく
		_label.gameObject.SetActive (false);
		_labelBack.gameObject.SetActive (false);
		_specialAttackTypo.gameObject.SetActive (false);
		// Called after the sprite name changes so the typography takes the new sprite's native
		// size.
		_specialAttackTypo.MakePixelPerfect ();

		// テキストを設定する
		_label.text = skillName;

		// テキスト分割アニメーションを設定する
		_splitAnimation.gameObject.SetActive (false);
		// The split animation receives the name now, and its own Setup hides its letter labels
		// again.
		_splitAnimation.Setup (skillName);

		// フェード戻しておく
		_txtColor.alpha = 1;
		// These are restored because the end of Show fades both to zero, and the next Show raises
		// _rect again from zero.
		_rect.alpha = 0;

		// 準備完了するまで待つ
		while (setupCount > 0) {yield return 0;}

		// コールバック
		if (setupComplete != null) {
			setupComplete ();
		}
	}

	/// <summary>
	/// Takes an avatar from the pool, parents it under the given container at unit scale and zero
	/// offset, and hands the given widget to its render-queue adjuster.
	/// </summary>
	private PlayerAvatarAnimation SetAvatar (Transform parent, UIWidget target) {
		// プレイヤー
		PlayerAvatarAnimation avatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation> ();
		avatar.transform.parent = parent;
		avatar.transform.localScale = Vector3.one;
		avatar.transform.localPosition = Vector3.zero;
		avatar.renderQueueAdjuster.targetWidget = target;

		return avatar;
	}

	/// <summary>
	/// Kept so a repeated Show stops the earlier sequence before starting again; a sequence stopped
	/// before its final fade never calls its onComplete.
	/// </summary>
	private IEnumerator _coShow = null;
	public void Show ( OnCompleteDelegate onComplete ) {
		if (_coShow != null) {
			StopCoroutine (_coShow);
		}
		_coShow = CoShowLarge(onComplete);
		StartCoroutine (_coShow);
	}

	/// <summary>
	/// Timeline in seconds: a 0.1 wait, the letters (split animation for Red and Blue, a fixed 0.2
	/// otherwise), a 0.2 label tween, shake, 0.7 hold, 0.1, avatar hide, 0.3, then the fades. For
	/// the default type that is 0.1 + 0.2 + 0.2 + 0.7 + 0.1 + 0.3 = 1.6 s before fading starts.
	/// </summary>
	private IEnumerator CoShowLarge ( OnCompleteDelegate onComplete ) {
		Singleton<SoundManager>.Instance.PlaySE ( SeId.SpecialAttack );

		// 枠幅演出
		_rect.ChangeAlpha (0.5f, 0.3f);

		// 文字上に移動
		_txtColor.transform.localPosition = Vector3.zero;

		// 当てられるタイプのみ演出あり
		if (_currentFrame != null) {
			_currentFrame.gameObject.SetActive (true);
			_currentFrame.ChangeAlpha (1f, 0.3f);
		}

		// プレイヤー拡大
		switch (_type) {
		// Red and Blue get a 3x avatar and full-size text; other types get 2.5x, text at 0.7 and
		// the text moved to y = -50.
		case EventGameItemLargeData.AnimationType.Red :
		case EventGameItemLargeData.AnimationType.Blue :
			_playerContainer.localScale = new Vector3(3, 3, 1);
			_txtColor.transform.localScale = Vector3.one;
			break;
		default:
			_playerContainer.localScale = new Vector3(2.5f, 2.5f, 1);
			_txtColor.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			_txtColor.transform.localPosition = new Vector3(0, -50, 0); // 文字がそのままだとオーバーレイアウトなのでざっくり上げる
			break;
		}
		// Brings the avatar in from its parked position before the show clip plays.
		_playerContainer.localPosition = Vector3.zero;
		_playerContainer.GetComponent<Animation> ().Play ("ChargePointUsePlayerShow");
		_player.Play (PlayerAvatarAnimation.AnimationName.BatterPose);

		// 文字はけるよ
		yield return new WaitForSeconds (0.1f);

		// 以下タイプ別文字演出
		switch (_type) {
		case EventGameItemLargeData.AnimationType.Red :
		case EventGameItemLargeData.AnimationType.Blue :
			_splitAnimation.gameObject.SetActive(true);
			// Yielding the Coroutine that Show returns makes this sequence wait until every letter
			// has appeared, 0.1 s per character.
			yield return _splitAnimation.Show();
			break;
		default:
			yield return new WaitForSeconds (0.2f);
			break;
		}

		_label.gameObject.SetActive (true);
		_label.transform.localPosition = new Vector3(0, 100, 0);
		// The label starts 10x large and 100 units up; the tween below shrinks it to 1.5x at the
		// centre with an ease-in.
		_label.transform.localScale = new Vector3(10, 10, 1);

		Tweener tweener = HOTween.To (_label.transform, 0.2f,
		                              new TweenParms()
		                              .Prop ("localScale", new Vector3(1.5f, 1.5f, 1f))
									  .Prop ("localPosition", Vector3.zero)
		                              .Ease (EaseType.EaseInCubic));
		// Polled at each end of frame so the shake and sound start as soon as the label lands.
		while (!tweener.isComplete) {
			yield return new WaitForEndOfFrame ();
		}

		// カメラゆれ
		Singleton<CameraManager>.Instance.Shake (20, null, 0.1f);
		Singleton<SoundManager>.Instance.PlaySE ( SeId.BlastOff );

		// スペシャルでるよ
		_labelBack.gameObject.SetActive (true);
		_specialAttackTypo.gameObject.SetActive (true);

		// 文字だけでるよ
		yield return new WaitForSeconds (0.7f);

		// アバター引くよ
		_player.Play (PlayerAvatarAnimation.AnimationName.BattingOverAction);
		yield return new WaitForSeconds (0.1f);

		// アバター引くよ
		_playerContainer.GetComponent<Animation> ().Play ("ChargePointUsePlayerHide");

		// 文字戻すよ
		yield return new WaitForSeconds (0.3f);

		// フレームと背景を消します
		if (_currentFrame != null) { _currentFrame.ChangeAlpha (0, 0.3f); }
		_rect.ChangeAlpha (0, 0.3f);
		// onComplete is tied to the text fade alone; the frame and _rect fades run alongside it.
		_txtColor.ChangeAlpha (0, 0.3f, delegate() {
			if (onComplete != null) {
				onComplete();
			}
		});
	}

	/// <summary>
	/// Relies on Setup having created _player before Format is called.
	/// </summary>
	public override void Format ()
	{
		base.Format ();

		// アニメーション解放依頼出してくるよ
		_player.ReleaseBoneAnimation ();
	}

}
