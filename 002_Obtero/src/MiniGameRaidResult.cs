/*
 * Builds and animates the result panel for single and team multi-raid minigames. Setup clones each
 * part once from its prefab, places it, reads the raid outcome from the team or practice service
 * state, and sets _progression to BeforePlayReward. CoShow then plays the parts in a fixed order
 * and advances _progression as it goes. Skip uses _progression to decide how far to jump, and
 * ShowComplete stops the coroutine and the gauge tween and snaps the parts to their final values.
 * _onComplete fires once, from CoShow or DoAfterShowNextItem, whichever reaches the end first, and
 * is cleared afterwards.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Service;
using Obtero.Models.State;
using Beltelio.Util;

public class MiniGameRaidResult : MiniGameResultBase {

    /// <summary>
    /// Skip compares these stages with &lt; and &gt;, so their declaration order is part of the
    /// logic.
    /// </summary>
    enum Progression {
        BeforePlayReward,
        BeforeNextItem,
        NextItem,
        AfterNextItem,
        AfterPlayReward,
    }

	MiniGameResultTitle _title;
	MiniGameHitPointGaugeResult _gauge;
	MiniGameResultTotalBattlePoint _totalBattlePoint;
	MiniGameResultGetBattlePoint _getBattlePoint;
	MiniGameResultRank _rank;
	MiniGameResultItem _nextItem;
	MiniGameResultWinBonus _winBonus;
	GameObject _line1;
	GameObject _line2;
	[SerializeField] MiniGameResultTitle _titlePrefab;
	[SerializeField] MiniGameHitPointGaugeResult _gaugePrefab;
	[SerializeField] MiniGameResultTotalBattlePoint _totalBattlePointPrefab;
	[SerializeField] MiniGameResultGetBattlePoint _getBattlePointPrefab;
	[SerializeField] MiniGameResultRank _rankPrefab;
	[SerializeField] MiniGameResultItem _nextItemPrefab;
	[SerializeField] MiniGameResultWinBonus _winBonusPrefab;
	[SerializeField] GameObject _linePrefab;
	Holoville.HOTween.Tweener _tweener;

	#region パラメータ
	MiniGameState _state;
	/// <summary>
	/// Boss life left after this play; zero or below means the boss was defeated.
	/// </summary>
	int _raidRemainLife;
	/// <summary>
	/// For non-team raids this stays true from Setup; only the team multi-raid branch overwrites
	/// it.
	/// </summary>
	bool _isDestroyUser;
	/// <summary>
	/// Bonus point shown and added to the gained points when the boss falls.
	/// </summary>
	long _raidPoint;

	#endregion

	Progression _progression;
	bool _isProgressComplete;

	/// <summary>
	/// セットアップ
	/// </summary>
	public override void Setup () {
		base.Setup();
		// The null checks let Setup run again on a reused panel: existing clones are kept and only
		// repositioned and refilled.
		if (_title == null) {
			_title = ObjectUtil.CloneGameObject(_titlePrefab, transform);
		}
		if (_gauge == null) {
			_gauge = ObjectUtil.CloneGameObject(_gaugePrefab, transform);
		}
		if (_totalBattlePoint == null) {
			_totalBattlePoint = ObjectUtil.CloneGameObject(_totalBattlePointPrefab, transform);
		}
		if (_getBattlePoint == null) {
			_getBattlePoint = ObjectUtil.CloneGameObject(_getBattlePointPrefab, transform);
		}
		if (_rank == null) {
			_rank = ObjectUtil.CloneGameObject(_rankPrefab, transform);
		}
		if (_nextItem == null) {
			_nextItem = ObjectUtil.CloneGameObject(_nextItemPrefab, transform);
		}
		if (_winBonus == null) {
			_winBonus = ObjectUtil.CloneGameObject(_winBonusPrefab, transform);
		}
		if (_line1 == null) {
			_line1 =  ObjectUtil.CloneGameObject(_linePrefab, transform);
		}
		if (_line2 == null) {
			_line2 =  ObjectUtil.CloneGameObject(_linePrefab, transform);
		}
		
		_title.transform.localPosition = new Vector3(0, 185, 0);
		_gauge.transform.localPosition = new Vector3(0, 95, 0);
		_totalBattlePoint.transform.localPosition = new Vector3(-15, -15, 0);
		_getBattlePoint.transform.localPosition = new Vector3(10, 25, 0);
		_rank.transform.localPosition = new Vector3(0, -230, 0);
		_nextItem.transform.localPosition = new Vector3(-60, -100, 0);
		_winBonus.transform.localPosition = new Vector3(-55, 95, 0);
		_line1.transform.localPosition = new Vector3(0, -40, 0);
		_line2.transform.localPosition = new Vector3(0, -170, 0);

		_state = MiniGameHelper.GetMiniGameState();
		int hitPointMax = 0;
		// Defaults to true so a single raid always counts as defeated by the user.
		_isDestroyUser = true;
        
		switch (_state.miniGame.eventMinigameType)
		{
			case EventMinigameType.TeamMultiRaid:
				var teamState = RaidTeamServiceGenerated.New ().GetState ();
				_raidRemainLife = teamState.teamMultiRaidAfter.remainLife;
				_raidPoint = teamState.teamMultiRaid.multiRaid.point;
				_isDestroyUser = teamState.isDestroyUser;
				// The gauge maximum is the life of the event's strongest raid; eventId.Value
				// throws if the event id has no value.
				hitPointMax = MasterDataManager.GetStrongestMultiRaid(_state.eventId.Value).life;
				break;
			default:
				var state = PracticeServiceGenerated.New ().GetState ();
				_raidRemainLife = state.raidInfo.userRaidAfter.remainLife;
				_raidPoint = state.raidInfo.userRaid.raidData.point;
				hitPointMax = MasterDataManager.GetStrongestRaid(_state.eventId.Value).life;
				break;
		}
		
		_gauge.largestHitPoint = hitPointMax;
		_gauge.Setup();
		
		// Team multi-raid does not animate the gauge in CoShow, so it starts at the remaining life
		// with the slow slider off.
		if (_state.miniGame.eventMinigameType == EventMinigameType.TeamMultiRaid) {
			_gauge.currentPoint = _raidRemainLife;
			_gauge.UseSlowSlider(false);
		}
		
		_totalBattlePoint.Setup(_state.miniGame.initUserPoint, _state.miniGame.totalUserPoint);
		
		// 自分に割り振りがある場合
		if (_raidRemainLife <= 0 && _isDestroyUser) {
			// The raid bonus is taken out here and added back by CoShow when it shoots in, e.g.
			// gotUserPoint 1500 with _raidPoint 500 starts at 1000 and ends at 1500.
			_getBattlePoint.Setup(_state.miniGame.gotUserPoint - _raidPoint);
		}
		else
		{
			_getBattlePoint.Setup(_state.miniGame.gotUserPoint);
		}
		
		_nextItem.centerPosition = centerPosition;
		_nextItem.Setup(_state.miniGame.GetNextIncentive(), _state.miniGame.GetIncentiveList ());
		
		// A rank change needs both rankings; if either is missing the no-rank display is used.
		if (_state.miniGame.rankingBefore != null && _state.miniGame.rankingAfter != null) {
			_rank.Setup((int)_state.miniGame.rankingBefore.rank, (int)_state.miniGame.rankingAfter.rank, false);
		} else {
			_rank.SetupNoRank();
		}
		
		// Until CoShow starts, this stage makes Skip return without doing anything.
		_progression = Progression.BeforePlayReward;
	}
	
	/// <summary>
	/// 逐次リザルトを表示する
	/// </summary>
	protected override IEnumerator CoShow(MiniGameResultController.OnCompleteDelegate onComplete) {
	    // Kept in the base field so DoAfterShowNextItem can fire it if a skip finishes the panel
	    // first.
	    this._onComplete = onComplete;
		float showTime = 0.3f;
		// From here on, Skip takes the branch that jumps straight to the item reward.
		_progression = Progression.BeforeNextItem;
		_title.Play();
		while(_title.isPlaying) {
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.1f);
		_getBattlePoint.Play(showTime);
		// Non-team raids tween the gauge down to the remaining life; the loop replays the gauge
		// sound every 0.02 s, raising its pitch by one step while it is below the maximum.
		if(_state.miniGame.eventMinigameType != EventMinigameType.TeamMultiRaid)
		{
			_gauge.UseSlowSlider(true);
			_tweener = _gauge.To(_raidRemainLife, showTime);
			float pitch = SeId.GaugeUp.GetMinPitch();
			float pitchMax = SeId.GaugeUp.GetMaxPitch();
			float pitchUp = SeId.GaugeUp.GetUpPitch();
			while(_tweener != null && !_tweener.isComplete) {
				SoundManager.Instance.PlaySEByEffect(SeId.GaugeUp, 1, EffectSESourceIndex.Index1, pitch);
				if (pitch < pitchMax) {
					pitch += pitchUp;
				}
				yield return new WaitForSeconds(0.02f);
			}
			yield return new WaitForSeconds(0.3f);
		}
		// Boss defeated: cover the gauge and show either the teammate-win text or the win bonus.
		if (_raidRemainLife <= 0) {
			yield return new WaitForSeconds(0.1f);
			_gauge.ShowCover();
			// The team defeated the boss but the damage was not assigned to this user, so no bonus
			// is shown or added.
			if(_state.miniGame.eventMinigameType == EventMinigameType.TeamMultiRaid && _isDestroyUser == false)
			{
				// マルチレイド
				// チームにダメージ割り当てなし
				// ボーナスの記載なし
				_winBonus.ShowTxtWinTeammate(true);
				_gauge.HidePointNumber();
				yield return new WaitForSeconds(0.1f);
			}
			else
			{
				// シングルレイド
				// マルチレイド
				_winBonus.ShowTxtWin(true);
				yield return new WaitForSeconds(0.1f);
				_gauge.HidePointNumber();
				_winBonus.Setup(_raidPoint);
				// The bonus count plays, then the point flies to the gained-points label, and only
				// then is it added there.
				yield return StartCoroutine(_winBonus.coShowBonusPoint());
				yield return new WaitForSeconds(0.3f);
				yield return StartCoroutine(_winBonus.CoShootPoint(_getBattlePoint.transform.position));
				SoundManager.Instance.PlaySE(SeId.GaugeUp);
				_getBattlePoint.AddPoint(_raidPoint);
				yield return new WaitForSeconds(0.3f);
			}
		}
		
		_totalBattlePoint.Play(showTime);
		while(_totalBattlePoint.isPlaying) {
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.3f);

		// NextItem is set before Play so a skip during the item animation reaches _nextItem.Skip.
		_progression = Progression.NextItem;
		_nextItem.Play();
		while (_nextItem.isPlaying) {
		  yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.1f);
		_progression = Progression.AfterNextItem;
		_rank.Play();
		while(_rank.isPlaying) {
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(0.2f);
		_progression = Progression.AfterPlayReward;
		
		// Checking and clearing stops a second call if the skip path already fired the callback.
		if (_onComplete != null) {
			_onComplete();
			_onComplete = null;
		}
	}

	public override void Skip() {
		// Returns early only when _isProgressComplete is true.
		if (_isProgressComplete) {
			return;
		}
		// Skips do nothing before CoShow starts and after everything has finished.
		if (_progression <= Progression.BeforePlayReward) {
			return;
		}
		if (_progression >= Progression.AfterPlayReward) {
			return;
		}
		// ShowComplete stops CoShow, so the item animation is restarted here by hand; nothing then
		// starts the rank, and a later skip finishes it.
		if (_progression < Progression.NextItem) {
			// アイテム報酬表示まで飛ばす
			ShowComplete();
			_progression = Progression.NextItem;
			_nextItem.Play();
			return;
		}
		// During the item stage the first skip only ends the item animation; the next one finishes
		// the whole panel.
		if (_progression == Progression.NextItem) {
			if (_nextItem.isPlaying == true) {
				_nextItem.Skip();
				return;
			} else {
				_progression = Progression.AfterNextItem;
				ShowComplete();
				return;
			}
		}
		// アイテム報酬以降は, 全スキップできるようにする
		_progression = Progression.AfterNextItem;
		ShowComplete();
		return;
	}

	/// <summary>
	/// 表示を完了させる
	/// </summary>
	public override void ShowComplete () {
		base.ShowComplete();

		// Stops CoShow together with the win-bonus coroutines it started through this component.
		StopAllCoroutines();
		if (_tweener != null) {
			_tweener.Kill();
			_tweener = null;
		}
		_gauge.currentPoint = _raidRemainLife;
		_gauge.SetSlowGaugeValue(0.0f);
		_title.PlayComplete();
		
		// Only a user-credited win shows the raid point; any other outcome shows 0.
		if (_raidRemainLife <= 0 && _isDestroyUser == true) {
			// 勝ち
			_getBattlePoint.PlayComplete(_raidPoint);
			_winBonus.ShowTxtWin(false);
			
		} else {
			// 負け
			_getBattlePoint.PlayComplete(0);
		}
		_totalBattlePoint.PlayComplete(0);
		// Item and rank are finished only once the item stage is over; before that, Skip restarts
		// the item animation itself.
		if (_progression > Progression.NextItem) {
			DoAfterShowNextItem();
		}
	}

	private void DoAfterShowNextItem() {
		_nextItem.PlayComplete();
		_rank.PlayComplete ();
		// Ends at AfterPlayReward so any later Skip returns at once.
		_progression = Progression.AfterPlayReward;
		if (_onComplete != null) {
			_onComplete();
			_onComplete = null;
		}
	}

	/// <summary>
	/// ステートを破棄する
	/// </summary>
	public override void Format () {
		// Drops the state and tween references; the next Setup reads the state again.
		_state = null;
		_tweener = null;
		base.Format();
	}
}
