/*
 * Runs the knock mini-game. After the start sequence, each ActionAnimation call either runs a
 * normal knock or, once _actionCount reaches _actionAmount, a chance-time round of timed catch
 * windows. In a normal knock the ball flies to a target chosen from the raid's pattern, and taps
 * catch it. CoResult then scores the knock, adds the points to the shared state, moves the knock
 * distance forward on a hit or back on a miss, saves resume data and calls ActionAnimation again.
 * Chance time multiplies the collected points by the cheer and fierce-fighting bonuses read in
 * Setup, then ends through ActionComplete.
 */
using System.Collections;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Beltelio;
using UnityEngine;

public class MiniGameKnockController : MiniGameController
{
    const float _chanceTimeDuration = 1.0f;
    const int _chanceTimeMaxCount = 10;

    const float _catchInterval = 0.2f;

    MiniGameKnockAnimationController _knockAnimationController;
    MiniGameKnockUIController _knockUIController;

    Vector3 _ballTargetPosition;

    float _cheerBonus = 1f;
    float _encountAndBattlePointBonus = 1f;

    bool _canClickChanceTimeKnock = false;
    bool _isPreparingKnock = false;


    public override void Awake()
    {
        PointControllers<MiniGameKnockAnimationController, MiniGameKnockUIController>();
        base.Awake();
        // These casts assume the controllers set up by the base are the knock types named in
        // PointControllers.
        _knockAnimationController = (MiniGameKnockAnimationController)_animationController;
        _knockUIController        = (MiniGameKnockUIController)uiController;
        // as the prefab wired: the chance time's catch button
        WireTaps("OnClickedChanceTimeKnock");
    }

    // ゲーム初期化時に呼び出される.
    //-------------------------------------------------------------------------
    public override void Setup(MiniGameScene.SceneParam param, OnSetupComplete onSetupComplete)
    {
        base.Setup(param, onSetupComplete);

        var state = PracticeRaidServiceGenerated.New().GetState();
        var cheerData = state.GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.TeamEventCheer, true);
        // The cheer ratio applies only when the state reports an active event cheer. The
        // fierce-fighting ratio applies whenever its data exists. Otherwise each bonus stays at 1.
        _cheerBonus = state.HasEventCheer(true) ? cheerData.ratio : 1f;
        var encountAndBattlePointCheerData = state.GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.TeamEventFierceFighting, true);
        _encountAndBattlePointBonus = (encountAndBattlePointCheerData != null) ? encountAndBattlePointCheerData.ratio : 1f;
        _knockUIController.footer.Setup(_cheerBonus, _encountAndBattlePointBonus);
        _knockUIController.header.Setup((int)state.raidInfo.knockDistance, state.miniGame.actionPoint);

        uiController.common.HideResult();
        uiController.common.DeactivateTapButton();
        uiController.common.DeactivateTapPointUseButton();
    }

    //-------------------------------------------------------------------------
    protected override IEnumerator CoStart()
    {
        if (_screenType == MiniGameScene.Screen.Full)
        {
            uiController.common.CloseFullCutin();
        }

        yield return new WaitForSeconds(0.3f);

        // While the start presentation plays, taps register as StartSkip; after HideStartEnd they
        // register as None.
        _clickTypeRect = ClickStatus.StartSkip;
        uiController.common.EnableTapRect();
        yield return uiController.PlayStart();

        // 暗転演出スキップのため最後にTapRectを有効にする
        uiController.common.EnableTapRect();
        yield return uiController.HideStartEnd();

        _clickTypeRect = ClickStatus.None;

        // 広角表示する前に一旦暗転させる
        yield return new WaitForSeconds(0.1f);

        uiController.ShowPlayUI();
        yield return new WaitForSeconds(0.3f);

        System.GC.Collect();

        // アクション処理を呼び出す
        ActionAnimation();
    }

    //-------------------------------------------------------------------------
    protected override void ActionAnimation()
    {
        base.ActionAnimation();

        // _actionCount is used as 1-based here: CoKnock reads the pattern at _actionCount - 1 and
        // treats 1 as the first knock.
        if (_actionCount < _actionAmount)
        {
            StartCoroutine(CoKnock());
        }
        else
        {
            StartCoroutine(CoChanceTimeKnock());
        }
    }

    //-------------------------------------------------------------------------
    IEnumerator CoKnock()
    {
        bool waiting = false;
        // Only the first knock is prepared here. Each later knock is prepared during the previous
        // one, through the _isPreparingKnock branch below.
        if (_actionCount == 1)
        {
            waiting = true;
            _knockAnimationController.PrepareKnock(() =>
                {
                    waiting = false;
                });
            while (waiting)
            {
                yield return null;
            }
        }

        var state = PracticeRaidServiceGenerated.New().GetState();
        // Pattern entries are 1-based target numbers. For example, an entry of 3 selects target
        // index 2.
        var index = state.raidInfo.knockBallPattern[_actionCount - 1] - 1;
        _ballTargetPosition = _knockUIController.GetBallTargetPosition(index);

        waiting = true;
        _knockAnimationController.Knock(_ballTargetPosition, () =>
            {
                waiting = false;
            });

        // From here, taps reach OnClickAction as catch attempts.
        _clickTypeRect = ClickStatus.Action;

        uiController.common.EnableTapRect();

        // The next knock is prepared ahead only if another normal knock follows. With an amount of
        // 5, counts 1 to 3 prepare ahead, while count 4 does not because chance time comes next.
        if (_actionCount < _actionAmount - 1)
        {
            // Preparation starts 0.6 s before the knock animation ends, or immediately if the
            // knock is 0.6 s or shorter.
            var waitingTime = _knockAnimationController.GetKnockTime() - 0.6f;
            if (waitingTime > 0.0f)
            {
                yield return new WaitForSeconds(waitingTime);
            }

            _isPreparingKnock = true;
            _knockAnimationController.PrepareKnock( () =>
                {
                    _isPreparingKnock = false;
                });
        }

        // 全打法打ち終わるまで待機
        while (waiting)
        {
            yield return null;
        }

        // A pending re-enable from a recent catch is cancelled so it cannot turn the tap rect back
        // on after the disable below.
        CancelInvoke("EndCatchInterval");

        uiController.common.DisableTapRect();
        var resultType = _knockAnimationController.resultType;
        var actionResultType = _knockAnimationController.actionResultType;
        var damage = _knockAnimationController.GetScore();
        Result(resultType, actionResultType, damage, false);
    }

    //-------------------------------------------------------------------------
    protected override void OnClickAction()
    {
        UICamera.MouseOrTouch currentTouch = UICamera.currentTouch;
        var point = cameraController.animationCamera.ScreenToWorldPoint( currentTouch.pos );

        _knockAnimationController.CatchBall(point);
        // The tap rect is turned back on after _catchInterval (0.2 s).
        Invoke("EndCatchInterval", _catchInterval);
    }

    void EndCatchInterval()
    {
        uiController.common.EnableTapRect();
    }

    //-------------------------------------------------------------------------
    protected override IEnumerator CoResult(MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType, int damage, bool isChargePointUse)
    {
        // Scoring waits until the knock animation has fully stopped playing.
        while (_animationController.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        Debug.Log("基礎傷害: " + damage);
        _knockAnimationController.PlayScore(damage);
        _knockUIController.header.AddActionPoint(damage);

        yield return new WaitForSeconds(0.1f);

        var state = PracticeRaidServiceGenerated.New().GetState();
        // A miss moves the ball back. Any other result counts as a success and moves it forward,
        // and the new distance is stored in the raid state.
        if (resultType == MiniGameCutin.ResultType.Miss)
        {
            state.raidInfo.knockDistance = _knockAnimationController.MoveBack();
        }
        else
        {
            state.raidInfo.successCount++;
            state.raidInfo.knockDistance = _knockAnimationController.MoveForward();
        }
        state.miniGame.actionPoint += damage;
        state.miniGame.actionCount = _actionCount;
        // Points, count and distance are saved for resume before the next knock starts.
        state.SaveResumeData();

        _knockUIController.header.SetKnockDistance((int)state.raidInfo.knockDistance, true);

        // コンボの解除
        uiController.common.HideThunder();
        // 今回の演出で適応されたコンボを増やす
        uiController.common.PlayCompleteCallback();
        uiController.common.ResetCompleteCallback();

        // The next knock's preparation, started in CoKnock, must finish before ActionAnimation
        // runs again.
        while (_isPreparingKnock)
        {
            yield return null;
        }

        // 実打法以外の演出後は実打法演出を再生
        if (resultType != MiniGameCutin.ResultType.None)
        {
            _animationController.Reset();
        }

        ActionAnimation();
    }

    //-------------------------------------------------------------------------
    IEnumerator CoChanceTimeKnock()
    {
        var state = MiniGameHelper.GetMiniGameState();
        yield return _knockAnimationController.PlayChanceTimeStart(isChanceTimeRun);

        // The amulet bonus stretches both the window count and the duration, and applies only in a
        // chance-time run. For example, a bonus of 1.5 gives 1.5 s and 15 windows, each 0.1 s
        // long, while a bonus of 1 gives 1 s and 10 windows of 0.1 s.
        float amuletBonus = isChanceTimeRun ? state.GetChanceAmuletBonus() : 1;
        float duration = _chanceTimeDuration * amuletBonus;
        int maxCount = (int)(_chanceTimeMaxCount * amuletBonus);

        float interval = duration / maxCount;

        _knockAnimationController.PlayFirstKnock();

        yield return new WaitForSeconds(0.1f);

        _knockAnimationController.PlayChanceTimeGauge(duration);

        for (int i = 0; i < maxCount; i++)
        {
            // Every window except the last launches a new ball. Each window allows exactly one
            // catch.
            if (i < maxCount - 1)
            {
                _knockAnimationController.PlayChanceTimeKnock();
            }
            _canClickChanceTimeKnock = true;
            yield return new WaitForSeconds(interval);
        }

        _knockAnimationController.FinishChanceTimeKnock();
        _canClickChanceTimeKnock = false;

        // The unmultiplied total is kept before the bonuses are applied.
        state.miniGame.rawActionPoint = state.miniGame.actionPoint;

        float allBonus = _cheerBonus * _encountAndBattlePointBonus;
        // The total is rounded up after both multipliers are applied. For example, 101 × 1.2 × 1.0
        // = 121.2 becomes 122.
        state.miniGame.actionPoint = Mathf.CeilToInt(state.miniGame.actionPoint * allBonus);
        state.miniGame.actionCount = _actionCount;
        state.SaveResumeData();

        _knockAnimationController.HideChanceTimeTarget();

        yield return new WaitForSeconds(1.0f);

        _knockAnimationController.HideChanceTimeGauge();

        bool isWaiting = true;
        // Play ends only after the header finishes showing the bonus application.
        _knockUIController.header.ApplyActionPoint(_cheerBonus, _encountAndBattlePointBonus, state.miniGame.actionPoint, () =>
            {
                isWaiting = false;
            });

        while (isWaiting)
        {
            yield return 0;
        }

        ActionComplete();
    }

    //-------------------------------------------------------------------------
    void OnClickedChanceTimeKnock()
    {
        // The flag is cleared on the first catch, so extra taps in the same window are ignored
        // until the loop reopens it.
        if (!_canClickChanceTimeKnock)
        {
            return;
        }

        _canClickChanceTimeKnock = false;

        var state = PracticeRaidServiceGenerated.New().GetState();
        // The percentage scales the catch score and the result is truncated. For example, 150
        // gives 1.5, and a score of 41 becomes 61.
        var committee_point_incremental_rate = state.raidInfo.adjustPercentage / 100.0f ;
        int damage = (int)(_knockAnimationController.GetChanceTimeScore() * committee_point_incremental_rate);

        // Catch points go straight into the state, so the bonus multiplication at the end of
        // chance time includes them.
        state.miniGame.actionPoint += damage;
        _knockUIController.header.AddActionPoint(damage);
        state.raidInfo.successCount++;

        _knockAnimationController.PlayChanceTimeCatch(damage, isChanceTimeRun);
    }

    //-------------------------------------------------------------------------
    protected override void OnRecoveryPhysicalSuccess()
    {
        _knockUIController.ShowCompleteButtons();
    }

    //-------------------------------------------------------------------------
    protected override IEnumerator CoEnd()
    {
        // In End play mode the normal end sequence is skipped and the game finishes immediately.
        if (_param.playMode == MiniGameScene.PlayMode.End)
        {
            uiController.common.StartEndSkip();

            Finish(true);
            yield break;
        }

        yield return StartCoroutine(base.CoEnd());
    }

    //-------------------------------------------------------------------------
    protected override void Finish(bool isWin = true)
    {
        base.Finish(true);

        if (_screenType == MiniGameScene.Screen.Full)
        {
            uiController.common.OpenFullCutinFadeIn();
        }
    }

    //-------------------------------------------------------------------------
    protected override IEnumerator CoComplete()
    {
        // A full-screen cutin is closed, and the character, shield and bonus balloon are hidden
        // before the base completion runs.
        if (_screenType == MiniGameScene.Screen.Full)
        {
            uiController.common.CloseFullCutinFadeOut();
        }

        _knockUIController.talk.HideCharacter(null);
        _knockUIController.common.HideShield();
        _knockUIController.common.HideBonusBalloon();

        yield return StartCoroutine(base.CoComplete());
    }
}
