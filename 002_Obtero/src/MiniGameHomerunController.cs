/*
 * Drives the home-run derby version of the batting mini-game. ActionAnimation resets per-swing
 * state. BattingResult picks score, distance and vibration, forcing a centre home run during
 * chance time or a charge-point use, starts the batting animation, records the distance in the
 * derby state and passes the outcome to Result. CoResult applies bonuses, saves resume data, waits
 * for the swing, shows distance, home-run text, cut-in and score in turn, then starts the next
 * swing or completes the game. _isHomerun and _isNewRecord carry one swing's outcome into these
 * display steps.
 */
using UnityEngine;
using System;
using System.Collections;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Beltelio;

public class MiniGameHomerunController : MiniGameBattingController {
	private MiniGameHomerunAnimationController _eventHomerunAnimationController;
	private MiniGameHomerunUIController _eventHomerunUiController;
	/// <summary>
	/// Both flags are set in BattingResult and SetHomerunDistance, cleared in ActionAnimation, and
	/// read by CoResult and the distance callback.
	/// </summary>
	private bool _isHomerun;
	private bool _isNewRecord;

	public override void Awake ()
	{
		// Before the batting controller's own: the derby's animation and UI controllers are batting ones too.
		PointControllers<MiniGameHomerunAnimationController, MiniGameHomerunUIController>();
		base.Awake ();

		// These casts depend on the generic types given to PointControllers before base.Awake.
		_eventHomerunAnimationController = (MiniGameHomerunAnimationController) _animationController;
		_eventHomerunUiController = (MiniGameHomerunUIController) uiController;
	}

	#region animation
	protected override void ActionAnimation ()
	{
		// Forces a full garbage collection before each swing begins animating.
		GC.Collect();

		// Cleared so a swing that is no home run keeps nothing from the previous one.
		_isHomerun = _isNewRecord = false;

		_eventHomerunUiController._derbyUIController.ResetDistance ();

		base.ActionAnimation ();
	}
	#endregion animation

	#region result
	protected override void BattingResult (bool isWhiff, bool isChargePointUse = false)
	{
		float vibTime = 0f;
		// These are the swing's natural results; the forced branch below may replace them.
		float score = _eventHomerunAnimationController.GetScore ();
		MiniGameCutin.ResultType resultType = _eventHomerunAnimationController.resultType;
		MiniGameAnimationController.ActionResultType actionResultType = _eventHomerunAnimationController.actionResultType;
		MiniGameAnimationController.ActionResultType oldActionResultType = actionResultType;
		float distance = _eventHomerunAnimationController.GetDistance (actionResultType);

		// Halts every coroutine running on this controller before the new result is shown.
		StopAllCoroutines ();

		// Charge-point use always scores excellent at centre distance. In chance time alone, Good
		// or Excellent scores excellent at centre distance, and any other result scores good at
		// right-field distance. When both flags hold, the charge-point case decides.
		if (isChanceTimeRun || isChargePointUse) {
			// チャンスタイム中、チアガールアイテム効果中はHomeRunとして描画する
			if (isChargePointUse) {
				// テクニカルフィニッシュ
				score = _eventHomerunAnimationController.GetExcellentScore ();
				distance = _eventHomerunAnimationController.GetDistance (MiniGameAnimationController.ActionResultType.HomerunCenter);
			} else {
				switch (resultType) {
				case MiniGameCutin.ResultType.Good :
				case MiniGameCutin.ResultType.Excellent :
					// カードのいずれかが超必殺の条件を満たしている場合はスコアを上書きしてホームランにする
					score = _eventHomerunAnimationController.GetExcellentScore ();
					distance = _eventHomerunAnimationController.GetDistance (MiniGameAnimationController.ActionResultType.HomerunCenter);
					break;
				default :
					score = _eventHomerunAnimationController.GetGoodScore ();
					distance = _eventHomerunAnimationController.GetDistance (MiniGameAnimationController.ActionResultType.HomerunRight);
					break;
				}
			}

			resultType = MiniGameCutin.ResultType.Excellent;

			// Both the type given to the batting animation and the one given to Result take this
			// value.
			const int homerunCenter = 6;
			actionResultType = (MiniGameAnimationController.ActionResultType) homerunCenter; // 強制ホームラン演出にしておく
			oldActionResultType = (MiniGameAnimationController.ActionResultType) homerunCenter; // 強制ホームラン演出にしておく

			vibTime = 80f;

			_isHomerun = true;

			// Bonuses multiply: with both flags, an excellent score of 100, a chance bonus of 1.5
			// and a charge bonus of 2 give 300, rounded up by CeilToInt when passed to Result.
			MiniGameState miniGameState = MiniGameHelper.GetMiniGameState ();
			if (isChanceTimeRun) {
				score *= miniGameState.GetChanceAmuletBonus ();
			}
			if (isChargePointUse) {
				score *= miniGameState.miniGame.GetChargePointBonus ();
			}

			// 操作を受け付けなくする
			uiController.common.DisableTapButton();
		} else {
			// Without a forced home run, only Excellent counts as one; vibration is 80 for
			// Excellent, 40 for Good and 0 otherwise.
			switch (resultType) {
			case MiniGameCutin.ResultType.Excellent :
				_isHomerun = true;
				vibTime = 80f;
				break;
			case MiniGameCutin.ResultType.Good :
				_isHomerun = false;
				vibTime = 40f;
				break;
			default :
				_isHomerun = false;
				vibTime = 0f;
				break;
			}
		}

		// バッティングアニメーションを開始
		_eventHomerunAnimationController.PlayBattingAnimation (isChanceTimeRun, isWhiff, oldActionResultType, distance);
		// 飛距離を記憶しておく
		SetHomerunDistance (distance);
		// カメラを振動させる
		ShakeCamera (vibTime);
		// 結果演出
		Result (resultType, actionResultType, Mathf.CeilToInt(score), false);
	}

	/// <summary>
	/// HRの飛距離をセットする
	/// </summary>
	private void SetHomerunDistance (float distance)
	{
		PracticeState state = PracticeDerbyServiceGenerated.New ().GetState ();
		PracticeDerbyInfo homerunObject = state.derbyInfo;

		// Updated even on a miss; CoShowHomerunCombo displays this value.
		homerunObject.currentDistance = distance;

		// Only home runs affect records. With homerunMaxDistance at 120, a 130 home run raises it
		// to 130 and sets _isNewRecord, while a 110 one changes neither.
		if (_isHomerun) {
			if (distance > homerunObject.maxDistanceInGame) {
				homerunObject.maxDistanceInGame = distance;
			}

			if (distance > homerunObject.homerunMaxDistance) {
				homerunObject.homerunMaxDistance = distance;
				_isNewRecord = true;
			}

			// The service receives the current best on every home run, whether or not it is a new
			// record.
			homerunObject.userDerby.UpdateMaxDistance (homerunObject.homerunMaxDistance);
		}
	}

	/// <summary>
	/// ホームラン情報をセットする
	/// </summary>
	private void SetHomerunInfo ()
	{
		// Runs at the start of CoResult, so the count is raised before any display step reads it.
		PracticeState state = PracticeDerbyServiceGenerated.New ().GetState ();
		PracticeDerbyInfo homerunObject = state.derbyInfo;

		if (_isHomerun) {
			// Pre-increment: homerunSumCount goes up by one and the service receives the count
			// including this home run.
			homerunObject.userDerby.UpdateSuccessCount (++homerunObject.homerunSumCount);
		}
	}

	/// <summary>
	/// 演出完了まで待つコルーチン
	/// </summary>
	protected override IEnumerator CoResult (MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType, int damage, bool isChargePointUse)
	{
		// HomerunInfo（内部的なお金とか）を設定する
		SetHomerunInfo();

		// ゲームの状態を取得する
		MiniGameState state = MiniGameHelper.GetMiniGameState ();

		// アイテム効果
		float itemBonus = state.miniGame.itemRatio;

		// 表示用ダメージを保存する
		int rawDamage = damage;

		// 補正力を反映させる
		damage = Mathf.CeilToInt (damage * _cardBonus * itemBonus * _fierceFightingBonus);

		// カウントを増やす
		state.miniGame.actionCount++;

		// ポイントを増やしておく
		state.miniGame.actionPoint += damage;

		// 状態を保存しておく
		// 途中離脱時用
		state.SaveResumeData();

		// スコア表示位置を調整する
		_eventHomerunUiController.SetScorePosition( resultType );

		// スライドを揺らして止める
		_eventHomerunUiController.ShowBallStatus (_eventHomerunAnimationController.throwType);

		// 稲妻エフェクト
		if (resultType == MiniGameCutin.ResultType.Excellent) {
			uiController.common.ShowThunder();
		}

		// アニメーションが打ち終わるまで待つ（表示中にHOMERUN出すと怒られた）
		while( !_eventHomerunAnimationController.canShowCombo ) {
			yield return new WaitForEndOfFrame();
		}

		// ホームランのコンボ表示
		yield return StartCoroutine( CoShowHomerunCombo( resultType ));

		// A new record adds a 0.3 s pause after the distance display, before the home-run text.
		if (_isNewRecord) {
			yield return new WaitForSeconds (0.3f);
		}

		// テキストを表示
		if (_isHomerun) {
			// ターゲットの位置を取得する
			Vector3 targetPosition = _eventHomerunUiController.homerunStatus.GetHomerunCountPos();

			// テキストを表示する
			_eventHomerunAnimationController.ShowHomerunText(targetPosition, delegate() {
				// The on-screen count changes only when the text animation calls back, and it
				// reads the count already raised by SetHomerunInfo.
				UpdateHomerunCount();
			});
		}

		// ホームランの場合は、画面下の文字を表示しない
		bool isShowText = !_isHomerun;

		// カットイン表示
		uiController.common.ShowCutin( resultType, actionResultType, rawDamage, 0, _cardBonus * itemBonus * _fierceFightingBonus, false, isShowText );

		// Fixed waits of 0.4, then 0.2, then 0.5 s separate the cut-in, bonus, score update and
		// score shot.
		yield return new WaitForSeconds (0.4f);

		// The bonus display receives the damage after bonuses, while the cut-in got rawDamage
		// together with the combined multiplier.
		yield return StartCoroutine (CoShowScoreBonus (damage));

		yield return new WaitForSeconds (0.2f);

		// スコアを更新する
		uiController.common.Score( damage );

		yield return new WaitForEndOfFrame ();

		// テロップ類を隠して
		uiController.common.HideCutin();
		uiController.common.HideThunder();

		// 演出前に設定された結果演出完了後コールバックを呼んでから
		uiController.common.PlayCompleteCallback();

		uiController.common.ResetCompleteCallback();

		uiController.CoShootScoreNumber();

		yield return new WaitForSeconds( 0.5f );

		while (_animationController.isPlaying) {
			yield return new WaitForEndOfFrame ();
		}

		if (resultType != MiniGameCutin.ResultType.Excellent) {
			// Excellent results skip this reset.
			_animationController.Reset ();
		}

		// 結果シーンが一通り終わったあとに呼んで終了
		OnResultComplete ();

		// 次を表示しておく
		if (state.miniGame.actionCount < state.miniGame.actionAmount) {
			// actionCount was raised earlier in this coroutine, so with an actionAmount of 10 the
			// tenth result calls ActionComplete instead of starting another swing.
			ActionAnimation ();
		} else {
			ActionComplete ();
		}
	}

	/// <summary>
	/// ホームランのコンボ表示
	/// </summary>
	private IEnumerator CoShowHomerunCombo( MiniGameCutin.ResultType resultType )
	{
		// 結果を取得する
		PracticeState state = PracticeDerbyServiceGenerated.New ().GetState ();
		var derbyInfo = state.derbyInfo;

		// A Miss shows no distance. Otherwise this waits for the distance display's callback, and
		// on a new home-run record that callback also refreshes the best distance.
		if (resultType != MiniGameCutin.ResultType.Miss) {
			// 演出終了判定
			bool isPlaying = true;

			// 飛距離表示
			_eventHomerunUiController._derbyUIController.ShowHomerunDistance (derbyInfo.currentDistance, _isNewRecord, resultType, delegate() {
				if (_isHomerun && _isNewRecord) {
					UpdateHomerunInfo ();
				}

				isPlaying = false;
			});

			while (isPlaying) {
				yield return new WaitForEndOfFrame ();
			}
		}

		yield return new WaitForEndOfFrame ();
	}

	/// <summary>
	/// ホームランの情報を更新する
	/// </summary>
	private void UpdateHomerunInfo ()
	{
		StartCoroutine (CoUpdateHomerunInfo ());
	}
	private IEnumerator CoUpdateHomerunInfo ()
	{
		PracticeState state = PracticeDerbyServiceGenerated.New ().GetState ();
		var derbyInfo = state.derbyInfo;
		
		_eventHomerunUiController.SetHomerunDistance (derbyInfo.homerunMaxDistance);

		yield break;
	}
	
	private void UpdateHomerunCount ()
	{
		PracticeState state = PracticeDerbyServiceGenerated.New ().GetState ();
		PracticeDerbyInfo derbyInfo = state.derbyInfo;
		
		_eventHomerunUiController.SetHomerunCount (derbyInfo.homerunSumCount);
	}
	#endregion result
}
