/*
 * Plays the item-reveal sequence. The girl avatar opens a box, the item icon drops with a spark
 * effect and sounds, the player avatar smiles, a shield is shown and the layer for the item's
 * grade appears. Prepare must come first: it lazily creates the effect and records the girl's
 * start transform, then hides everything. Setup then reparents the player avatar and fixes the
 * grade index. After that, Play, PlayShort or SkipAnimation run, sharing _coroutine so a skip can
 * stop a running sequence. Hide turns the actors off at the end.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero.Models.Data;

public class GachaThirdAnimation : BaseScript
{
	// 女の子アバター
	[SerializeField]
	GirlAvatarAnimation _girl;

	// プレイヤーのアバターの親
	[SerializeField]
	GameObject _playerAvatarContainer;

	// プレイヤーのDepth
	[SerializeField]
	UIWidget _playerDepth;

	// エフェクトのコンテナ
	[SerializeField]
	GameObject _effectContainer;

	// エフェクトのプレハブ
	[SerializeField]
	SparkEffect _effectPrefab;

	// テキスト演出
	[SerializeField]
	GachaTextAnimation _text;

	// ガチャの結果でレア度がA/S/SSの場合のみ表示されるレイヤー
	[SerializeField]
	GameObject[] _gradeAnimations;

	// 空の血飛沫
	[SerializeField]
	MotionObject _blackShield;

	// アイテムアイコンのアニメーション
	[SerializeField]
	Animation _itemIconAnim;

	// アイテムアイコン
	[SerializeField]
	GachaResultItemIcon _itemIcon;


	// プレイヤーのアバター
	PlayerAvatarAnimation _player;

	// 選択されたガチャの演出番号
	int _currentGradeIndex;

	// エフェクト
	SparkEffect _effect;

	// 女の子の初期位置
	Vector3 _defaultGirlPosition;
	
	// 女の子の初期スケール
	Vector3 _defaultGirlScale;

	/// <summary>
	/// Whenever no grade layers were assigned, creates six child objects named _grade1 to _grade6,
	/// so indexing by grade always has a target.
	/// </summary>
	public override void Awake()
	{
		// The scene file held a grade layer for each grade, 1 to 6.
		if (_gradeAnimations.Length == 0) { _gradeAnimations = new GameObject[6]; for (int i = 0; i < 6; i++) { _gradeAnimations[i] = new GameObject("_grade" + (i + 1)); _gradeAnimations[i].transform.parent = transform; } }
		base.Awake();
	}


	// コルーチンの参照
	Coroutine _coroutine;

	// 初期化済みか
	bool _isInitialized;

	// 完了時のコールバック
	public delegate void OnCompleteDelegate();

	// 短縮演出用のステータス
	public enum ShortAnimatioinStatus
	{
		Start,
		Between,
		End,
	}

	// 決定アニメーションの初期化
	void Initialize()
	{
		// Guard, so repeated Prepare calls create one effect and keep the first recorded transform
		// as the default.
		if (_isInitialized)
		{
			return;
		}

		_effect = ObjectUtil.CloneGameObject<SparkEffect>(_effectPrefab);
		ObjectUtil.Initialize(_effect.transform, _effectContainer.transform);
		// The effect is cloned once under its container, with depth 100.
		_effect.depth = 100;
		// Recorded once; each Prepare puts the girl back to these values.
		_defaultGirlPosition = _girl.transform.localPosition;
		_defaultGirlScale = _girl.transform.localScale;

		_isInitialized = true;
	}
	public void Prepare()
	{

		// 初期化してなかったらする
		Initialize();

		// 全体を非表示
		_itemIconAnim.gameObject.SetActive(false);

		// 女の子を初期化
		_girl.transform.localPosition = _defaultGirlPosition;
		_girl.transform.localScale = _defaultGirlScale;
		_girl.gameObject.SetActive(false);

		// プレイヤーを非表示
		_playerAvatarContainer.gameObject.SetActive(false);

		// 黒画面暗くする
		_blackShield.gameObject.SetActive(false);
		_blackShield.alpha = 0;

		// テキスト表示
		_text.gameObject.SetActive(false);
		// Each Prepare resets the text to three times its scale.
		_text.transform.localScale = Vector3.one * 3.0f;

		// グレードを全部非表示
		foreach (var gameObject in _gradeAnimations)
		{
			// The loop variable shadows the component's own gameObject; each grade layer is
			// hidden.
			gameObject.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// リソースの読み込みなどが必要な場合はSceneController.AddNew*を使って事前に読み込んでおく
	/// </summary>
	public void Setup(PlayerAvatarAnimation avatar ,
	                  GachaGameItemData gameItemData)
	{
		// プレイヤーを設定
		_player = avatar;
		// Reparents the supplied avatar and zeroes its local transform, so it sits at the
		// container's origin.
		_player.transform.parent = _playerAvatarContainer.transform;
		_player.transform.localPosition = Vector3.zero;
		_player.transform.localScale = Vector3.one;
		_player.transform.localRotation = Quaternion.Euler(Vector3.zero);
		// Draw order of the player follows the _playerDepth widget.
		_player.renderQueueAdjuster.targetWidget = _playerDepth;

		// アバター表示
		_player.Play(PlayerAvatarAnimation.AnimationName.Stand);
		_player.direction = PlayerAvatarAnimation.Direction.FrontRight;

		// アイテムアイコンを設定
		_itemIcon.Setup(gameItemData);

		// グレードの演出番号を取得
		_currentGradeIndex = Mathf.Min(gameItemData.GetGameItemData().grade, _gradeAnimations.Length) - 1;
	}

	/// <summary>
	/// 中央球の決定演出再生
	/// </summary>
	public void Play(OnCompleteDelegate onCompleteCallback)
	{
		// Kept so SkipAnimation can stop this run.
		_coroutine = StartCoroutine(CoPlayAnimatioin(onCompleteCallback));
	}

	/// <summary>
	/// 再生コルーチン
	/// </summary>
	IEnumerator CoPlayAnimatioin(OnCompleteDelegate onCompleteCallback)
	{
		// 1fまつ
		yield return null;

		// 裏アバターを表示する
		_playerAvatarContainer.gameObject.SetActive(true);

		// 女の子アバターを表示
		_girl.gameObject.SetActive(true);

		// 0.01秒待つよ
		yield return new WaitForSeconds(0.01f);

		// 女の子を待機させて・・・
		_girl.Play(GirlAvatarAnimation.AnimationName.ItemReady);

		// 1秒立ちます
		yield return new WaitForSeconds(1.0f);

		// 女の子を開けさせて・・・
		_girl.Play(GirlAvatarAnimation.AnimationName.Item);

		// ガチャアイテム開示音
		SoundManager.Instance.PlaySE(SeId.UseDiceGetCard);

		// アイコン表示して・・
		_itemIconAnim.gameObject.SetActive(true);
		// The icon starts at depth 1 while the box opens and is set to 40 once it drops. The waits
		// total 0.01+1.0+0.25+0.05+0.1+1.5, about 2.91 seconds after the first frame.
		_itemIcon.depth = 1;
		_itemIconAnim.Play();

		// エフェクト表示
		_effect.Play();

		// 0.25秒間ガチャアイテムを開けて中途半端な状態を見せる
		yield return new WaitForSeconds(0.25f);

		// ドロップ演出の音
		SoundManager.Instance.PlaySE(SeId.GetItem);

		// 0.05秒まつよ
		yield return new WaitForSeconds(0.05f);

		// ドロップするのでdepth下げるよ
		_itemIcon.depth = 40;

		// 女の子はどっか行けーーー
		_girl.Play(GirlAvatarAnimation.AnimationName.Stand);

		// プレイヤーを前に出そうね
		_player.Play(PlayerAvatarAnimation.AnimationName.Stand);

		// うんうん、間あけるよ
		yield return new WaitForSeconds(0.1f);

		// 怒る前に喜んでくれよ
		_player.face = PlayerAvatarAnimation.Face.Smiley;

		// 結果テキストを表示するよ
		_text.Play();
		_blackShield.gameObject.SetActive(true);
		// The shield was left active with alpha 0 by Prepare; it is changed here and stays shown
		// after the run.
		_blackShield.ChangeAlpha(0.5f, 0.3f);
		// Uses the index from Setup, so Setup must have run before Play.
		_gradeAnimations[_currentGradeIndex].gameObject.SetActive(true);

		// 1.5秒待つよー
		yield return new WaitForSeconds(1.5f);

		// テキストも非表示
		_text.gameObject.SetActive(false);

		// 参照を消す
		_coroutine = null;

		// 終わったのでコールバックを呼び出し
		if (onCompleteCallback != null)
		{
			// _coroutine is cleared before this, so the callback can start a new run.
			onCompleteCallback();
		}
	}

	/// <summary>
	/// スキップして終わり状態にする
	/// </summary>
	public void SkipAnimation()
	{
		// アニメーションを止める
		if (_coroutine != null)
		{
			// Stopping leaves the scene mid-sequence; the lines below force the same end state
			// directly.
			StopCoroutine(_coroutine);
			_coroutine = null;
		}

		// プレイヤーを表示する
		_playerAvatarContainer.gameObject.SetActive(true);
		_player.face = PlayerAvatarAnimation.Face.Smiley;
		_player.Play(PlayerAvatarAnimation.AnimationName.Stand);

		// 女の子を表示
		_girl.gameObject.SetActive(true);
		_girl.Play(GirlAvatarAnimation.AnimationName.Stand);

		// アイテムアイコンを結果に表示させる
		_itemIconAnim.gameObject.SetActive(true);
		_itemIconAnim.Stop();
		// The icon animation is stopped, so its final drop position is set by hand.
		_itemIconAnim.transform.localPosition = new Vector3(0, -150, 0);
		_itemIcon.depth = 40;


		// 結果テキストを表示するよ
		_blackShield.gameObject.SetActive(true);
		_blackShield.ChangeAlpha(0.5f, 0.3f);
		// Same final layers as a full run, but no sounds or spark are played and the text stays
		// hidden.
		_gradeAnimations[_currentGradeIndex].gameObject.SetActive(true);

		// テキストも非表示
		_text.gameObject.SetActive(false);
	}

	/// <summary>
	/// 短縮演出再生用
	/// </summary>
	public void PlayShort(ShortAnimatioinStatus status, OnCompleteDelegate onCompleteCallback)
	{
		// Kept so SkipAnimation can stop this run too.
		_coroutine = StartCoroutine(CoPlayShortAnimatioin(status, onCompleteCallback));
	}

	/// <summary>
	/// 再生コルーチン
	/// </summary>
	IEnumerator CoPlayShortAnimatioin(ShortAnimatioinStatus status, OnCompleteDelegate onCompleteCallback)
	{
		// 1fまつ
		yield return null;

		// 裏アバターを表示する
		_playerAvatarContainer.gameObject.SetActive(true);

		// 女の子アバターを表示
		_girl.gameObject.SetActive(true);

		// Lead-in differs by status. Start waits 0.01 and 0.5 seconds with the girl ready, End
		// waits 0.9 seconds with her ready, and Between goes straight to opening.
		if (status == ShortAnimatioinStatus.Start)
		{
			// 0.01秒待つよ
			yield return new WaitForSeconds(0.01f);

			// 女の子を待機させて・・・
			_girl.Play(GirlAvatarAnimation.AnimationName.ItemReady);

			// 半秒まつよ
			yield return new WaitForSeconds(0.5f);
		}

		// 短縮演出が「終わり」を指しているのは
		// 女の子はここから開始します
		if (status == ShortAnimatioinStatus.End)
		{
			_girl.Play(GirlAvatarAnimation.AnimationName.ItemReady);
			yield return new WaitForSeconds(0.9f);
		}

		// 女の子を開けさせて・・・
		_girl.Play(GirlAvatarAnimation.AnimationName.Item);

		// ガチャアイテムが開く音
		SoundManager.Instance.PlaySE(SeId.UseDiceGetCard);

		// アイコン表示して・・
		_itemIconAnim.gameObject.SetActive(true);
		// From here it mirrors the full run without the text and the final 1.5 second wait; the
		// callback fires right after the grade layer shows.
		_itemIcon.depth = 1;
		_itemIconAnim.Play();

		// エフェクト表示
		_effect.Play();

		// 0.25秒間ガチャアイテムを開けて中途半端な状態を見せる
		yield return new WaitForSeconds(0.25f);

		// ドロップ演出の音
		SoundManager.Instance.PlaySE(SeId.GetItem);

		// 0.05秒まつよ
		yield return new WaitForSeconds(0.05f);

		// ドロップするのでdepth下げるよ
		_itemIcon.depth = 40;

		// 女の子はどっか行けーーー
		_girl.Play(GirlAvatarAnimation.AnimationName.Stand);

		// プレイヤーを前に出そうね
		_player.Play(PlayerAvatarAnimation.AnimationName.Stand);

		// うんうん、間あけるよ
		yield return new WaitForSeconds(0.1f);

		// 怒る前に喜んでくれよ
		_player.face = PlayerAvatarAnimation.Face.Smiley;

		// 結果テキストを表示するよ
		_blackShield.gameObject.SetActive(true);
		_blackShield.ChangeAlpha(0.5f, 0.3f);
		_gradeAnimations[_currentGradeIndex].gameObject.SetActive(true);

		// 参照を消す
		_coroutine = null;

		// 終わったのでコールバックを呼び出し
		if (onCompleteCallback != null)
		{
			onCompleteCallback();
		}
	}

	/// <summary>
	/// 最終的に非表示にする場合
	/// </summary>
	public void Hide()
	{
		// アイコン非表示にして・・
		_itemIconAnim.gameObject.SetActive(false);

		// プレイヤーを非表示
		_playerAvatarContainer.gameObject.SetActive(false);

		// 女の子を見せない
		_girl.gameObject.SetActive(false);
		// Hide leaves the shield, text and effect as they are; the next Prepare resets the shield
		// and text.
		foreach (var gameObject in _gradeAnimations)
		{
			gameObject.gameObject.SetActive(false);
		}

	}
}
