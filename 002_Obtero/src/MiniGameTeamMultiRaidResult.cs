/*
 * Drives the team multi-raid result screen in three steps. Setup reads the raid state once, works
 * out each figure and configures every child widget. CoShow then plays those widgets one after
 * another, with short waits between them. ShowComplete stops that sequence, snaps every widget to
 * its final state and sets _forceCompleted, so a later CoShow only fires the callback. The
 * finishing-blow bonus (_raidPoint) is held back from the earned points in Setup and added back
 * either by the animation or by PlayComplete. Both paths therefore end on the same total, and
 * _onComplete fires at most once.
 */
using System.Collections;
using UnityEngine;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

/// <summary>
/// 勇者合戦リザルト
/// </summary>
public class MiniGameTeamMultiRaidResult : MiniGameResultBase {

    [SerializeField]
    private MiniGameResultTitle _title;

    [SerializeField]
    private MiniGameHitPointGaugeResult _gauge;

    [SerializeField]
    private MiniGameResultTotalBattlePoint _totalBattlePoint;

    [SerializeField]
    private MiniGameResultGetBattlePoint _getBattlePoint;

    [SerializeField]
    private MiniGameResultRank _rank;

    [SerializeField]
    private MiniGameResultRank _teamMemberRank;

    [SerializeField]
    private MiniGameResultItem _nextItem;

    [SerializeField]
    private MiniGameResultWinBonus _winBonus;

    [SerializeField]
    private MiniGameResultIncentiveProgress _incentiveProgress;

    // state
    private int _raidRemainLife;      // レイドのライフ残数
    /// <summary>
    /// Combined with _raidRemainLife, this picks the branches in Setup, CoShow and ShowComplete.
    /// The raid is defeated when life is at or below 0, and the bonus is this player's only when
    /// this flag is also true.
    /// </summary>
    private bool _isDestroyUser;      // プレイヤー自身が倒したか
    private long _raidPoint;          // レイドのポイント
    /// <summary>
    /// Set by ShowComplete and cleared by Setup, so a CoShow started after a skip ends at once
    /// instead of replaying.
    /// </summary>
    private bool _forceCompleted;     // 強制的に完了してるか

    public MiniGameTeamMultiRaidResult() {

    }

    public override void Setup() {
        base.Setup();

        var state = RaidTeamServiceGenerated.New().GetState();
        _raidRemainLife = state.teamMultiRaidAfter.remainLife;
        _raidPoint = state.teamMultiRaid.multiRaid.point;
        _isDestroyUser = state.isDestroyUser;

        // ゲージ
        _gauge.UseSlowSlider(false);
        // The gauge maximum is the life of the event's strongest multi-raid, so the remaining life
        // is drawn relative to that value.
        _gauge.largestHitPoint = MasterDataManager.GetStrongestMultiRaid(state.eventId.Value).life;
        _gauge.Setup();

        // インセンティブゲージ
        var eventData = state.GetEventData();
        var termData = eventData.GetOpenTermData();
        var incentiveProductData = MasterDataManager.GetSpecicalIncentiveProduct(eventData.id);
        var incentiveConditionData = incentiveProductData.GetIncentiveCondition(termData.termNumber);
        // Points still needed for the incentive, measured against the points held before this game
        // and clamped at zero. With a condition of 1000 and 400 before, this gives 600; with 1200
        // before it gives -200, clamped to 0.
        var pointEarned = incentiveConditionData.point - state.teamMultiRaidInfo.incentivePointBefore;
        pointEarned = System.Math.Max(0, pointEarned);
        var totalPoint = state.teamMultiRaidInfo.GetTermTotalPoint(incentiveConditionData.GetPointType(), termData.termNumber);
        // Points left to reach the condition this term, also clamped at zero. With a condition of
        // 1000 and a term total of 750, this leaves 250.
        var remainPoint = incentiveConditionData.point - totalPoint;
        remainPoint = System.Math.Max(0, remainPoint);
        _incentiveProgress.Setup(incentiveProductData, termData, pointEarned, remainPoint);

        // 合計戦力
        _totalBattlePoint.Setup(state.miniGame.initUserPoint, state.miniGame.totalUserPoint);

        // 獲得戦力
        // とどめを刺したら賞賛ボーナス (最後に加算)
        if (_raidRemainLife <= 0 && _isDestroyUser) {
            // Holds the finishing bonus back so CoShow can add it with its own animation. With
            // 5000 earned and a _raidPoint of 800, the widget starts at 4200 and ends at 5000.
            _getBattlePoint.Setup(state.miniGame.gotUserPoint - _raidPoint);
        } else {
            _getBattlePoint.Setup(state.miniGame.gotUserPoint);
        }

        // 次のインセンティブ
        _nextItem.centerPosition = centerPosition;
        _nextItem.Setup(state.miniGame.GetNextIncentive(), state.miniGame.GetIncentiveList());

        // 順位
        if (state.miniGame.rankingBefore != null && state.miniGame.rankingAfter != null) {
            _rank.Setup((int)state.miniGame.rankingBefore.rank, (int)state.miniGame.rankingAfter.rank, false);
        } else {
            _rank.SetupNoRank();
        }

        // チームデイリー順位
        string teamRankLabel = Localization.instance.Get("minigame_knock_user_team_daily_ranking_title");
        _teamMemberRank.SetTitle(teamRankLabel);
        if (state.userTeamRankingBefore != null && state.userTeamRankingAfter != null) {
            _teamMemberRank.Setup(state.userTeamRankingBefore.memberRank, state.userTeamRankingAfter.memberRank, false);
        } else {
            _teamMemberRank.SetupNoRank();
        }

        _forceCompleted = false;
    }

    /// <summary>
    /// Expects Setup to have run first, since it uses the life, bonus and flag that Setup stored.
    /// </summary>
    protected override IEnumerator CoShow(MiniGameResultController.OnCompleteDelegate onComplete) {
        _onComplete = onComplete;

        //スキップすると強制的にしっかり表示する
        if (_forceCompleted) {
            OnShowComplete();
            yield break;
        }

        // Reads the state a second time here for the life value that the gauge animates toward.
        var state = RaidTeamServiceGenerated.New().GetState();

        // 演出開始
        float showTime = 0.3f;
        _title.Play();
        while (_title.isPlaying) {
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.1f);

        // HPゲージ
        _gauge.To(state.teamMultiRaidAfter.remainLife, 0.3f);
        yield return new WaitForSeconds(0.5f);

        // インセンティブ
        _incentiveProgress.Play();
        while (_incentiveProgress.isPlaying) {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);

        // 獲得戦力
        _getBattlePoint.Play(showTime);

        // とどめを刺した場合
        if (_raidRemainLife <= 0) {
            // The raid is down. If a teammate landed the last hit, only the teammate text is
            // shown. Otherwise the bonus number flies to the earned-points widget and is added to
            // it.
            yield return new WaitForSeconds(0.1f);
            _gauge.ShowCover();

            //トドメを刺していない場合はWINの数字を表示しない
            if (!_isDestroyUser) {
                _winBonus.ShowTxtWinTeammate(true);
                _gauge.HidePointNumber();
                yield return new WaitForSeconds(0.1f);
            } else {
                _winBonus.ShowTxtWin(true);
                yield return new WaitForSeconds(0.1f);
                _gauge.HidePointNumber();
                _winBonus.Setup(_raidPoint);
                yield return StartCoroutine(_winBonus.coShowBonusPoint());
                yield return new WaitForSeconds(0.3f);
                yield return StartCoroutine(_winBonus.CoShootPoint(_getBattlePoint.transform.position));
                Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.GaugeUp);
                _getBattlePoint.AddPoint(_raidPoint);
                yield return new WaitForSeconds(0.3f);
            }
        }

        // 合計戦力
        _totalBattlePoint.Play(showTime);
        while (_totalBattlePoint.isPlaying) {
            yield return null;
        }
        yield return new WaitForSeconds(0.3f);

        // 次のインセンティブ
        _nextItem.Play();
        while (_nextItem.isPlaying) {
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);

        // 順位
        _rank.Play();
        while (_rank.isPlaying) {
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);

        // チームデイリー順位
        _teamMemberRank.Play();
        while (_teamMemberRank.isPlaying) {
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);

        // 完了
        OnShowComplete();
    }

    /// <summary>
    /// Clears the delegate after calling it, so neither this method nor ShowComplete can fire it
    /// twice.
    /// </summary>
    private void OnShowComplete() {
        if (_onComplete != null) {
            _onComplete();
            _onComplete = null;
        }
    }

    public override void ShowComplete() {
        base.ShowComplete();
        // StopAllCoroutines ends CoShow and any win-bonus coroutine it started through this
        // component, so no later step overwrites the final values set below.
        StopAllCoroutines();
        _forceCompleted = true;

        _gauge.currentPoint = _raidRemainLife;

        // タイトル
        _title.PlayComplete();

        // インセンティブ
        _incentiveProgress.Complete();

        // 順位
        _rank.PlayComplete();

        // チームデイリー順位
        _teamMemberRank.PlayComplete();

        // 次のインセンティブ表示
        _nextItem.gameObject.SetActive(true);
        _nextItem.PlayComplete();

        // 獲得戦力
        if (_raidRemainLife <= 0 && _isDestroyUser) {
            // Passes the bonus held back in Setup only when this player finished the raid; every
            // other case passes 0.
            _getBattlePoint.PlayComplete(_raidPoint);
            _winBonus.ShowTxtWin(false);
        } else {
            _getBattlePoint.PlayComplete(0);
        }

        // 合計戦力
        _totalBattlePoint.PlayComplete(0);

        // 完了
        if (_onComplete != null) {
            _onComplete();
            _onComplete = null;
        }
    }
}
