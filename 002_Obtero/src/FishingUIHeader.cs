/*
 * Drives the fishing screen header: player and team battle points, the team fever gauge or the
 * remaining fever time, the boss timer and HP gauge, and the rank-improvement timer. There are two
 * pairs of battle point widgets, and _isFeverMode chooses which pair is used. Each method reads
 * fresh state from FishingServiceGenerated rather than caching it. Other code calls the Update
 * methods, for example UpdateBossHitPoint from the boss animation after each damage number lands.
 */
using UnityEngine;
using System;
using Obtero.Models.State;
using Obtero.Service;
using static Obtero.Const;
using Obtero.Models.Data;

public class FishingUIHeader : FishingUIBase
{
	[SerializeField] private FishingBattlePoint _playerBattlePointNormal;
	[SerializeField] private FishingBattlePoint _teamBattlePointNormal;
	[SerializeField] private FishingFeverLevelGauge _feverGauge;
	[SerializeField] private NumberImage _feverRemainTime;
	[SerializeField] private FishingBattlePoint _playerBattlePointBoss;
	[SerializeField] private FishingBattlePoint _teamBattlePointBoss;
	[SerializeField] private NumberImage _bossRemainTime;
	[SerializeField] private MiniGameHitPointGauge _bossHitPointGauge;
	[SerializeField] private SlideInOutObject _rankImprovementSlideInOut;
	[SerializeField] private NumberImage _rankImprovementRemainTime;

	/// <summary>
	/// When _isFeverMode is true, the widgets named Boss are used; otherwise the Normal ones.
	/// </summary>
	private FishingBattlePoint _playerBattlePoint { get { return _isFeverMode ? _playerBattlePointBoss : _playerBattlePointNormal; } }
	private FishingBattlePoint _teamBattlePoint { get { return _isFeverMode ? _teamBattlePointBoss : _teamBattlePointNormal; } }

	public Transform playerBattlePointTransform { get { return _playerBattlePoint.transform; } }
	public Transform teamBattlePointTransform { get { return _teamBattlePoint.transform; } }
	public Transform feverGaugeTransform { get { return _feverGauge.transform; } }
	public Transform bossHitPointGaugeTransform { get { return _bossHitPointGauge.transform; } }

	public TeamEventFeverPointDetailData.Level feverLevel { get { return _feverGauge.feverLevel; } }


	//################################################################
	#region Public関数

	/// <summary>
	/// 表示データをセットアップする
	/// </summary>
	/// <param name="isBossMode">ボス演出モード切替</param>
	/// <param name="isFeverMode">フィーバー演出モード切替</param>
	public override void SetUp (bool isBossMode, bool isFeverMode)
	{
		base.SetUp (isBossMode, isFeverMode);
	}

	/// <summary>
	/// フィーバー演出モードを設定する
	/// 釣り座標演出に影響を与えない程度のUI変化に限られる
	/// </summary>
	/// <param name="isFeverMode">フィーバーモード切替</param>
	public override void SetFeverMode (bool isFeverMode)
	{
		base.SetFeverMode (isFeverMode);

		FishingState state = FishingServiceGenerated.New ().GetState ();
		// Fills whichever pair the fever flag selects, so the base call above has to set the flag
		// first.
		_playerBattlePoint.SetUp (state.fishingInfo.totalUserPoint);
		_teamBattlePoint.SetUp (state.GetTeamEventBattlePointForDisplay ());

		if (_isFeverMode) { // フィーバーの場合はゲージを残り時間タイマーに変更する
			UpdateTeamFeverRemainTime ();
		} else {//ボスの場合はゲージ
			// Outside fever, the gauge shows fever progress, with its level capped at Level4.
			_feverGauge.SetupWithLimitLevel (state.GetTeamEventFeverPointPercentForDisplay (), state.GetTeamEventFeverPointLevelForDisplay (), TeamEventFeverPointDetailData.Level.Level4);
		}
	}

	/// <summary>
	/// ボスモードを設定する
	/// 釣り座標演出に影響を与えない程度のUI変化に限られる
	/// </summary>
	/// <param name="isBossMode">ボスモード切替</param>
	public override void SetBossMode (bool isBossMode)
	{
		base.SetBossMode (isBossMode);

		FishingState state = FishingServiceGenerated.New ().GetState ();

		if (_isBossMode) {//ボスモードの場合はタイマーとダメージゲージを使う
			UpdateBossRemainTime ();
			// A single-bar gauge whose maximum is the raid's maxLife; UpdateBossHitPoint then
			// subtracts damage from it.
			_bossHitPointGauge.gaugeTimes = 1;
			_bossHitPointGauge.largestHitPoint = state.userFishingRaid.maxLife;
			_bossHitPointGauge.Setup ();
			_bossHitPointGauge.Show ();
		}

		//ランクアップ残り時間
		UpdateRankImprovement ();
	}

	public void UpdateBossRemainTime ()
	{
		if (!_isBossMode) {
			return;
		}

		FishingState state = FishingServiceGenerated.New ().GetState ();
		TimeSpan remainTime = state.GetBossRemainTime ();

		// Only the minutes and seconds are shown, so 1h05m03s displays as "05:03".
		var timeString = string.Format ("{0:00}:{1:00}", remainTime.Minutes, remainTime.Seconds);
		_bossRemainTime.SetNumberFormat (timeString);
	}

	public void UpdatePlayerBattlePoint ()
	{
		FishingState state = FishingServiceGenerated.New ().GetState ();
		_playerBattlePoint.UpdatePoint (state.fishingInfo.totalUserPoint);
	}

	public void UpdateTeamBattlePoint (bool animate = true, int skipPoint = 0)
	{
		FishingState state = FishingServiceGenerated.New ().GetState ();
		long point = state.GetTeamEventBattlePointForDisplay ();
		// A positive skipPoint switches to the coroutine that animates the skipped points;
		// otherwise there is a plain update.
		if (skipPoint > 0) {
			StartCoroutine (_teamBattlePoint.CoUpdatePointWithSkippedPoint (point, skipPoint));
		} else {
			_teamBattlePoint.UpdatePoint (point, animate);
		}
	}

	public void UpdateTeamFeverPoint (bool animate = true, int skipPoint = 0)
	{
		FishingState state = FishingServiceGenerated.New ().GetState (); 
		float percent = state.GetTeamEventFeverPointPercentForDisplay ();
		TeamEventFeverPointDetailData.Level feverLevel = state.GetTeamEventFeverPointLevelForDisplay ();
		if (skipPoint > 0) {
			// The same skipPoint rule as the team points, with a fixed 0.3-second gauge animation.
			StartCoroutine (_feverGauge.CoUpdateGaugeWithSkippedPoint (percent, feverLevel, animate, time: 0.3f, point: skipPoint));
		} else {
			_feverGauge.UpdateGauge (percent, feverLevel, animate, time: 0.3f);
		}
	}

	/// <summary>
	/// フィーバー中のみ呼ばれる
	/// </summary>
	public void UpdateTeamFeverRemainTime ()
	{
		if (!_isFeverMode) {
			return;
		}

		FishingState state = FishingServiceGenerated.New ().GetState ();
		TeamEventFeverPointDetailData data = state.teamEventFeverPoint;
		// Missing fever data shows 00:00.
		TimeSpan remainTime = data != null ? data.GetRemainTime () : TimeSpan.Zero;

		var timeString = string.Format ("{0:00}:{1:00}", remainTime.Minutes, remainTime.Seconds);
		_feverRemainTime.SetNumberFormat (timeString);
	}

	public void UpdateBossHitPoint (int damage = 0)
	{
		// Damage is applied as a negative amount, so damage 14 lowers the gauge by 14.
		_bossHitPointGauge.Add (-damage);
	}

	public void UpdateRankImprovement ()
	{
		//ボスモードは隠す
		if (_isBossMode) {
			// In boss mode the timer slides out immediately if it is showing, and no time text is
			// written.
			if (_rankImprovementSlideInOut.isShow) {
				_rankImprovementSlideInOut.SlideOut (true);
			}
			return;
		}

		FishingState state = FishingServiceGenerated.New ().GetState ();
		TimeSpan remainTime = state.GetRankImprovementRemainTime ();

		// A zero remaining time slides the panel out; any other value slides it in if it is
		// hidden.
		if (remainTime == TimeSpan.Zero) {
			if (_rankImprovementSlideInOut.isShow) {
				_rankImprovementSlideInOut.SlideOut ();
			}
		} else if (!_rankImprovementSlideInOut.isShow) {
			_rankImprovementSlideInOut.SlideIn ();
		}

		// The time text is refreshed only while the panel is showing.
		if (_rankImprovementSlideInOut.isShow) {
			var timeString = string.Format ("{0:00}:{1:00}", remainTime.Minutes, remainTime.Seconds);
			_rankImprovementRemainTime.SetNumberFormat (timeString);
		}
	}
	#endregion
}
