/*
 * Runs the snowball-fight rounds on top of the team raid minigame base. Each action starts the
 * rival sequence in CoEnemy, and a tap hands over to CoThrow; in chance time the end of the tap
 * window does this instead. Both paths read the result type and score from the animation
 * controller and update the remaining-action counter. Both also show combo UI when the raid team's
 * combo ratio exceeds 1, and finish through SnowBallFightResult, which shakes the camera and
 * reports the damage rounded up. StopAllCoroutines in OnClickButton cancels the running CoEnemy,
 * so one path per action reaches a result.
 */
using System.Collections;
using Beltelio;
using static Obtero.Const;
using UnityEngine;

public class MiniGameSnowBallFightController : MiniGameTeamMultiRaidController
{
    private MiniGameSnowBallFightAnimationController _snowBallFightAnimationController;
    private MiniGameSnowBallFightUIController _snowBallFightUiController;
    private float _getPoint;
    private MiniGameCutin.ResultType _resultType;
    private MiniGameAnimationController.ActionResultType _actionType;
    private bool _isFirst = true;

    //--------------------------------------
    // get/set プロパティ
    //--------------------------------------
    private int throwCount
    {
        get { return _actionCount - 1; }
    }

    //--------------------------------------
    // MonoBehaviour メソッド
    //--------------------------------------
    public override void Awake()
    {
        PointControllers<MiniGameSnowBallFightAnimationController, MiniGameSnowBallFightUIController>();
        base.Awake();
        _snowBallFightAnimationController = (MiniGameSnowBallFightAnimationController)_animationController;
        _snowBallFightUiController = (MiniGameSnowBallFightUIController)uiController;

        // Background balls start falling as soon as the controller wakes, before any round begins.
        _snowBallFightAnimationController.ThrowAnotherBall();
    }

    //--------------------------------------
    // public関数
    //--------------------------------------
    public override void Setup(MiniGameScene.SceneParam param, OnSetupComplete onSetupComplete)
    {
        base.Setup(param, onSetupComplete);
        uiController.common.SetUpComboAvatarList(null);
        MiniGameSnowBallFightResultDefinition.Setup();
    }

    //--------------------------------------
    // protected関数
    //--------------------------------------
    protected override IEnumerator CoStart()
    {
        _snowBallFightAnimationController.StartShow();
        yield return StartCoroutine(base.CoStart());
    }

    protected override void OnClickButton()
    {
        // Turning the button off first stops a second tap from starting another throw, and
        // stopping coroutines ends CoEnemy before its rival throw can resolve.
        uiController.common.DisableTapButton();
        StopAllCoroutines();
        StartCoroutine(CoThrow());
    }

    protected override void ActionAnimation()
    {
        base.ActionAnimation();

        // The first action hides the intro show; each later action resets the animation controller
        // instead.
        if (_isFirst)
        {
            _isFirst = false;
            _snowBallFightAnimationController.StartHide();
        }
        else
        {
            _snowBallFightAnimationController.Reset();
        }

        StartCoroutine(CoEnemy());
    }

    //--------------------------------------
    // private関数
    //--------------------------------------
    private void SnowBallFightResult(float getDamage, MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType)
    {
        StopAllCoroutines();
        uiController.common.DisableTapButton();

        // Excellent shakes at 80, Good at 40, and any other result passes 0.
        float shake;
        switch (resultType)
        {
            case MiniGameCutin.ResultType.Excellent:
                shake = 80.0f;
                break;
            case MiniGameCutin.ResultType.Good:
                shake = 40.0f;
                break;
            default:
                shake = 0;
                break;
        }

        ShakeCamera(shake);

        _snowBallFightUiController.SetScorePosition(_snowBallFightAnimationController.location, resultType);
        // Damage is rounded up, e.g. 12.2 becomes 13.
        Result(resultType, actionResultType, Mathf.CeilToInt(getDamage), false);
    }

    private IEnumerator CoEnemy()
    {
        yield return _snowBallFightAnimationController.ReadyPlayer(isChanceTimeRun);
        yield return StartCoroutine(_snowBallFightAnimationController.CoLeapUp(isChanceTimeRun));
        uiController.common.EnableTapButton();
        // Background balls slow to 0.1 speed during the tap window and go back to 1 through the
        // complete callback set below.
        _snowBallFightAnimationController.ChangeSpeedAnotherBall(0.1f);
        yield return StartCoroutine(_snowBallFightAnimationController.CoThrowReadyRival());

        uiController.common.DisableTapButton();
        
        // In chance time the player throws automatically at the end of the window, and
        // this coroutine ends there, so the lines after it run only in normal play.
        if (isChanceTimeRun)
        {
            OnClickButton();
            yield break;
        }
        else
        {
            yield return StartCoroutine(_snowBallFightAnimationController.CoThrowRival());
        }

        // Remaining actions are clamped at zero, e.g. amount 5 and count 5 give -1, shown as 0.
        int count = _actionAmount - _actionCount - 1;
        _counter.count = count < 0 ? 0 : count;

        MiniGameCutin.ResultType resultType = _snowBallFightAnimationController.resultType;
        MiniGameAnimationController.ActionResultType actionResultType = _snowBallFightAnimationController.actionResultType;
        float getPoint = _snowBallFightAnimationController.GetScore();
        Combo(resultType, getPoint);
        _snowBallFightUiController.common.SetupCompleteCallback(() =>
        {
            _snowBallFightAnimationController.ChangeSpeedAnotherBall(1f);
        });
        yield return new WaitForSeconds(0.2f);
        SnowBallFightResult(getPoint, resultType, actionResultType);
    }

    private IEnumerator CoThrow()
    {
        Obtero.Models.State.MiniGameState state = MiniGameHelper.GetMiniGameState();

        float getPoint = _snowBallFightAnimationController.GetScore();
        MiniGameCutin.ResultType resultType = _snowBallFightAnimationController.resultType;
        MiniGameAnimationController.ActionResultType actionResultType = _snowBallFightAnimationController.actionResultType;

        // In chance time a Good or Excellent scores as Excellent and anything else as Good, then
        // the amulet bonus multiplies it; e.g. a Miss with a Good score of 100 and a 1.5 bonus
        // gives 150.
        if (isChanceTimeRun)
        {
            switch (resultType)
            {
                case MiniGameCutin.ResultType.Good:
                case MiniGameCutin.ResultType.Excellent:
                    getPoint = _snowBallFightAnimationController.GetExcellentScore();
                    resultType = MiniGameCutin.ResultType.Excellent;
                    actionResultType = MiniGameAnimationController.ActionResultType.Excellent;
                    break;
                default:
                    getPoint = _snowBallFightAnimationController.GetGoodScore();
                    resultType = MiniGameCutin.ResultType.Good;
                    actionResultType = MiniGameAnimationController.ActionResultType.Good;
                    break;
            }

            getPoint *= state.GetChanceAmuletBonus();
        }

        int count = _actionAmount - _actionCount - 1;
        _counter.count = count < 0 ? 0 : count;

        // On a miss the enemy hides before the throw; on a hit, the hit and line effect wait until
        // the ball flight has finished.
        if (resultType == MiniGameCutin.ResultType.Miss)
        {
            _snowBallFightAnimationController.MissHide();
            yield return _snowBallFightAnimationController.ThrowPlayer(isChanceTimeRun, resultType);
        }
        else
        {
            yield return _snowBallFightAnimationController.ThrowPlayer(isChanceTimeRun, resultType);

            _snowBallFightAnimationController.Hit(resultType);
            _snowBallFightAnimationController.ShowLineEffect();
        }

        // Restarts the background balls after the player's throw.
        _snowBallFightAnimationController.ThrowAnotherBall();

        switch (resultType)
        {
            case MiniGameCutin.ResultType.Excellent:
                ShakeCamera(80f);
                break;
            case MiniGameCutin.ResultType.Good:
                ShakeCamera(40f);
                break;
        }
        Combo(resultType, getPoint);
        _snowBallFightUiController.common.SetupCompleteCallback(() =>
        {
            _snowBallFightAnimationController.ChangeSpeedAnotherBall(1f);
        });
        SnowBallFightResult(getPoint, resultType, actionResultType);
    }

    private void Combo(MiniGameCutin.ResultType resultType, float getPoint)
    {
        Obtero.Models.State.MiniGameState state = MiniGameHelper.GetMiniGameState();

        // Combo UI appears only in team raid events and only when the team's combo ratio is above
        // 1.
        if (state.miniGame.eventMinigameType == EventMinigameType.TeamMultiRaid)
        {
            var raidTeamState = Obtero.Service.RaidTeamServiceGenerated.New().GetState();

            if (raidTeamState.comboRatio > 1f)
            {
                // The callback is registered before ShowCombo, so the teammate combo throw plays
                // when the combo-up callback fires.
                _snowBallFightUiController.common.SetupComboUpCallback(() =>
                {
                    _snowBallFightAnimationController.ThrowTeammateCombo(resultType);
                });
                _snowBallFightUiController.common.ShowCombo();
            }
        }
    }

    public System.Collections.Generic.List<PlayerAvatarAnimation> GetAvatarList()
    {
        return _snowBallFightAnimationController.GetAvatarList();
    }
}
