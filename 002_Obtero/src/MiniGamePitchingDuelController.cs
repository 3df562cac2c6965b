/*
 * Runs one pitching throw in the mini game. ActionAnimation starts CoReady, which plays the
 * wind-up. Only after the wind-up does CoReady enable the tap button and set _isAfterReady. A
 * later tap reaches OnClickButton, which takes the score and judgment from the animation
 * controller. It then adjusts them for chance time and amulet bonuses, stores them in _getPoint,
 * _resultType and _actionType, and starts CoThrow. CoThrow reads those three fields to update the
 * action counter, add raw damage to the mini-game state, and report the result before and after
 * the throw animation.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.Data;
using Obtero.Models.State;
using static Obtero.Const;

/// <summary>
/// ピッチングイベントの進行
/// </summary>
public class MiniGamePitchingDuelController : MiniGameController
{
    /// <summary>
    /// ピッチングアニメーションコントローラー
    /// </summary>
    private MiniGamePitchingDuelAnimationController _pitchingAnimationController;

    /// <summary>
    /// ピッチングUIコントローラー
    /// </summary>
    private MiniGamePitchingUIController _pitchingUiController;

    /// <summary>
    /// Score of the current throw, set on tap. CoThrow rounds it up with Mathf.CeilToInt, so 12.2
    /// becomes 13 both for raw damage and for the reported result.
    /// </summary>
    private float _getPoint;

    private MiniGameCutin.ResultType _resultType;

    private MiniGameAnimationController.ActionResultType _actionType;

    /// <summary>
    /// Ready後かフラグ
    /// </summary>
    private bool _isAfterReady = false;
    /// <summary>
    /// The two casts read the base class's _animationController and uiController, so they run after
    /// base.Awake. A cast throws InvalidCastException if the field holds a different controller
    /// type.
    /// </summary>
    public override void Awake()
    {
        PointControllers<MiniGamePitchingDuelAnimationController, MiniGamePitchingUIController>();
        base.Awake();
        _pitchingAnimationController = (MiniGamePitchingDuelAnimationController)this._animationController;
        _pitchingUiController = (MiniGamePitchingUIController)this.uiController;
    }

    /// <summary>
    /// Only the Duel event minigame type wires the play-again and quit buttons and the
    /// all-items-grew-up notification. Other types keep the base setup only.
    /// </summary>
    public override void Setup(MiniGameScene.SceneParam param, OnSetupComplete onSetupComplete)
    {
        base.Setup(param, onSetupComplete);
        MiniGameState state = MiniGameHelper.GetMiniGameState();
        EventMinigameType eventMinigameType = state.miniGame.eventMinigameType;
        switch (eventMinigameType)
        {
            case EventMinigameType.Duel:
                this.uiController.common.SetupResultCompleteButtions(this.OnTapPlayAgain, this.OnTapQuitGame);
                this.uiController.common.SetupAllItemsGrewUpNotification(this.ShowAllItemsGrewUpNotification);
                break;
        }
    }

    protected override void OnClickButton()
    {
        // Taps during the wind-up are ignored, because CoReady keeps _isAfterReady false until its
        // animation ends.
        if (_isAfterReady)
        {
            // Stops every coroutine running on this controller before the throw starts, so nothing
            // started earlier keeps running alongside CoThrow.
            base.StopAllCoroutines();

            // Takes the score and judgment from the animation controller at tap time, before
            // ResetResultType is called on it further down.
            this._getPoint = this._pitchingAnimationController.GetScore();
            this._resultType = this._pitchingAnimationController.resultType;
            this._actionType = this._pitchingAnimationController.actionResultType;

            // In chance time a Good or Excellent tap becomes Excellent, and anything else becomes
            // Good, so no chance-time throw counts as a miss. The fixed score for that grade
            // replaces the tapped score.
            if (isChanceTimeRun)
            {
                // ミスだけ個別でactionhitresult設定してもらってるので、
                // パーフェクト判定でないときは、すべてグッドにする
                switch (_resultType)
                {
                    case MiniGameCutin.ResultType.Good:
                    case MiniGameCutin.ResultType.Excellent:
                        this._resultType = MiniGameCutin.ResultType.Excellent;
                        this._actionType = MiniGameAnimationController.ActionResultType.StrikeExcellent;
                        this._getPoint = this._pitchingAnimationController.GetExcellentScore();
                        break;
                    default:
                        this._resultType = MiniGameCutin.ResultType.Good;
                        this._actionType = MiniGameAnimationController.ActionResultType.StrikeGood;
                        this._getPoint = this._pitchingAnimationController.GetGoodScore();
                        break;
                }

                MiniGameState state = MiniGameHelper.GetMiniGameState();
                if (state.HasEventUniqueAdditionalBonus())
                {
                    // 特定のお守りスロット使用時はさらした固定値にお守り設定をかける。
                    this._getPoint += state.GetEventUniqueAdditionalBonusValue();
                }
                // The additive bonus is applied before the chance amulet multiplier. For example,
                // a Good score of 100, a bonus of 20 and a multiplier of 1.5 give (100 + 20) * 1.5
                // = 180.
                this._getPoint = this._getPoint * state.GetChanceAmuletBonus();
            }
            else
            {
                // Outside chance time only the additive bonus is applied, and no multiplier.
                MiniGameState state = MiniGameHelper.GetMiniGameState();
                if (state.HasEventUniqueAdditionalBonus())
                {
                    // 特定のお守りスロット使用時はさらした固定値にお守り設定をかける。
                    this._getPoint += state.GetEventUniqueAdditionalBonusValue();
                }
            }

            this._pitchingAnimationController.ResetResultType();

            // The tap button is disabled so the throw cannot be triggered again while CoThrow
            // runs. CoReady enables it again on the next round.
            this.uiController.common.DisableTapButton();
            StartCoroutine(CoThrow());
            this.cameraController.Shake(20.0f);
        }
    }

    protected override void ActionAnimation()
    {
        base.ActionAnimation();

        StartCoroutine(CoReady());
    }

    private IEnumerator CoReady()
    {
        // Cleared first so that taps arriving during the wind-up animation are dropped.
        _isAfterReady = false;
        // 投球前アニメーションを開始（終了後にタップ有効）
        yield return StartCoroutine(this._pitchingAnimationController.CoReady(isChanceTimeRun));
        // Tapping becomes possible only once the wind-up has finished. The moving target starts at
        // the same moment.
        this.uiController.common.EnableTapButton();
        _isAfterReady = true;
        this._pitchingAnimationController.PlayTargetMove(isChanceTimeRun);
    }

    /// <summary>
    /// 投げるアニメーションを開始
    /// </summary>
    private IEnumerator CoThrow()
    {
        // Remaining actions shown on the counter, clamped at zero. With 5 actions and 4 used this
        // gives 0, and with 5 used it gives -1, which is shown as 0.
        int count = this._actionAmount - this._actionCount - 1;
        this._counter.count = count < 0 ? 0 : count;

        int rawDamage = Mathf.CeilToInt(this._getPoint);

        MiniGameState state = MiniGameHelper.GetMiniGameState();
        MiniGamePitchingInfoEntity pitchingInfo = null;
        // Picks the object that holds the pitching info for Duel, Raid or TeamBattle events. Any
        // other event type leaves it null, so no action result is recorded and no raw bonus damage
        // is added.
        switch (state.miniGame.eventType)
        {
            case Obtero.Const.EventType.Duel:
                pitchingInfo = DuelLogic.GetState().duelInfo;
                break;
            case Obtero.Const.EventType.Raid:
                pitchingInfo = (PracticeRaidInfo)state.miniGame;
                break;
            case Obtero.Const.EventType.TeamBattle:
                pitchingInfo = (PracticeTeamBattleInfo)state.miniGame;
                break;
        }
        if (pitchingInfo != null)
        {
            DuelLogic.SetActionResult(pitchingInfo, this._actionType);
            // 生ダメージ
            rawDamage += DuelLogic.GetRawBonusDamage(pitchingInfo);
        }

        // Raw damage, meaning the rounded score plus any bonus damage, accumulates on the shared
        // mini-game state across throws.
        state.miniGame.rawActionPoint += rawDamage;

        // CalcResult runs before the throw animation and Result runs after it. Both get the same
        // judgment and the same rounded score.
        this.CalcResult(this._resultType, this._actionType,
            Mathf.CeilToInt(this._getPoint), false);

        yield return this._pitchingAnimationController.Throw(isChanceTimeRun, this._resultType, this._actionType);

        // The ball count display updates only once the throw animation has finished.
        this._pitchingAnimationController.SetBsoCount();

        Result(this._resultType, this._actionType,
            Mathf.CeilToInt(this._getPoint), false);
        this._pitchingAnimationController.ResetResultType();
    }

    /// <summary>
    /// Hides the ball status before the base end sequence runs.
    /// </summary>
    protected override System.Collections.IEnumerator CoEnd()
    {
        this._pitchingUiController.HideBallStatus();
        yield return StartCoroutine(base.CoEnd());
    }
}
