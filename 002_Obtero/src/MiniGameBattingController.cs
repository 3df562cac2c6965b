/*
 * Runs the batting minigame on top of MiniGameController. Setup wires the UI buttons for each
 * event type, and ActionAnimation starts CoThrow for every pitch. Either a tap or the end of the
 * pitch then calls BattingResult. BattingResult turns the animation controller's score into damage
 * by adding the event bonus, then applying the mode bonus and the chance-time multiplier.
 * BattingResultAfter updates the showdown combo, the corps counts and the raw points, then passes
 * the rounded damage to Result. The flags _isAfterReady and _isAfterMiss are set inside CoThrow
 * and tell the tap handlers which stage of the pitch is running.
 */
using UnityEngine;
using System.Collections;
using Obtero.Models.State;
using Obtero.Service;

/// <summary>
/// バッティングミニゲームの管理を行う.
/// </summary>
public class MiniGameBattingController : MiniGameController {

    /// <summary>
    /// Charge point use animation.
    /// </summary>
    [SerializeField]
    private ChargePointUseAnimation _chargePointUseAnimation;

    /// <summary>
    /// The low hp percent.
    /// </summary>
    [SerializeField, Range(0f, 1f)]
    private float _lowHpPercent = 0.25f;

    /// <summary>
    /// The low hit point effect.
    /// </summary>
    [SerializeField]
    private MiniGameRaidLowHitPointEffect _lowHitPointEffect;

    /// <summary>
    /// 瀕死エフェクトを使うか.
    /// </summary>
    private bool _isUseLowHpEffect = false;

    /// <summary>
    /// ミスの後の振る前のフレームかどうか.
    /// </summary>
    private bool _isAfterMiss;

    /// <summary>
    /// イベントラッシュの対応
    /// 振り終わっているか
    /// </summary>
    private bool _isAfterReady;

    /// <summary>
    /// true:モード（予感系ⅤＳ爽快系）を切り替えようとしている.
    /// </summary>
    private bool _toSwitchMode = false;

    /// <summary>
    /// モードの切り替えが出来るフラグ.
    /// </summary>
    private bool _canSwitchMode = false;

    /// <summary>
    /// Event batting animation controller.
    /// </summary>
    private MiniGameBattingAnimationController _eventBattingAnimationController;

    /// <summary>
    /// Event batting UI controller.
    /// </summary>
    private MiniGameBattingUIController _eventBattingUiController;

    /// <summary>
    /// throwCount
    /// </summary>
    int throwCount {
        // Zero-based pitch index, passed to CoReady and CoThrow: with _actionCount at 1, the first
        // pitch is 0.
        get { return _actionCount - 1; }
    }

    /// <summary>
    /// 起動時に呼ばれます.
    /// </summary>
    public override void Awake(){
        // The casts below throw InvalidCastException unless the base controllers are these batting
        // types, so this call and base.Awake must come before them.
        PointControllers<MiniGameBattingAnimationController, MiniGameBattingUIController>();
        base.Awake ();

        _eventBattingAnimationController = (MiniGameBattingAnimationController)_animationController;
        _eventBattingUiController = (MiniGameBattingUIController)uiController;
        // as the prefab held it: hidden until a charge point is used
        _chargePointUseAnimation.gameObject.SetActive(false);
    }

    /// <summary>
    /// ミニゲームを開始します.
    /// </summary>
    /// <param name="param">Param.</param>
    /// <param name="onSetupComplete">On setup complete.</param>
    public override void Setup(MiniGameScene.SceneParam param, OnSetupComplete onSetupComplete){
        base.Setup (param, onSetupComplete);

        var miniGameState = global::MiniGameHelper.GetMiniGameState ();

        //キャプテンのみ瀕死エフェクトを使用する.
        _isUseLowHpEffect = miniGameState.miniGame.IsCaptain ();
        _lowHitPointEffect.Setup ();

        // Applies the current life state at once, before any pitch; OnResultComplete repeats this
        // after each result.
        SetLowHitPointEffect ();

        // Each event type wires only its own buttons; any other type gets no extra setup here.
        switch (miniGameState.miniGame.eventMinigameType) {
        case Obtero.Const.EventMinigameType.TeamShowdown:
            _toSwitchMode = false;
            // With this true, a mode tap switches at once; OnTapSwitchMode defers the switch to
            // the next pitch only while it is false.
            _canSwitchMode = true;
            _eventBattingAnimationController.SwitchBattingMode (miniGameState.miniGame.battingMode);

            uiController.SetAvatarFaceAtlas (avatarFaceAtlas);
            uiController.common.SetSwitchButtonCallBack (OnTapSwitchMode);
            uiController.common.SetupResultCompleteButtions (OnTapPlayAgain, OnTapQuitGame);
            break;

        case Obtero.Const.EventMinigameType.Corps:
            var corpsInfo = (CorpsInfo)miniGameState.miniGame;
            uiController.SetBonusBalloon ();
            // The remaining charge uses shown are remainInvokeKillingBlowCount minus
            // invokeKillingBlowCount: 3 allowed with 1 used shows 2. The first argument says
            // whether an item is held.
            uiController.common.SetTapPointUseCount (corpsInfo.itemData != null, corpsInfo.remainInvokeKillingBlowCount - corpsInfo.invokeKillingBlowCount);
            uiController.common.SetTapPointUseCallBack (OnTapPointUseButton);
            uiController.common.SetupResultCompleteButtions (OnTapPlayAgain, OnTapQuitGame);
            break;

        case Obtero.Const.EventMinigameType.Duel:
            uiController.common.SetupResultCompleteButtions (OnTapPlayAgain, OnTapQuitGame);
            uiController.common.SetupAllItemsGrewUpNotification (ShowAllItemsGrewUpNotification);
            break;
        }
    }

    /// <summary>
    /// ボタンを押した時
    /// </summary>
    protected override void OnClickButton ()
    {
        // Disabled first so a second tap cannot arrive while the swing or result is processed;
        // only the Swing callback below turns it back on.
        uiController.common.DisableTapButton ();

        // After CoThrow's pitch has ended, a tap plays only a miss swing. Before a result type
        // exists, it is a plain swing that re-enables the button. Otherwise the hit resolves at
        // once with isWhiff true.
        if (_isAfterMiss) {
            _eventBattingAnimationController.SwingMiss ();
        } else if (_eventBattingAnimationController.resultType == MiniGameCutin.ResultType.None) {
            _eventBattingAnimationController.Swing (() => {
                uiController.common.EnableTapButton();
            });
        } else {
            BattingResult (true);
        }
    }

    /// <summary>
    /// チャンスタイム中のボタン押下時の動作を設定する.
    /// </summary>
    protected void OnTapPointUseButton(){
        uiController.common.DisableTapButton ();

        // The charge point resolves only once the throw callback has set _isAfterReady; a tap
        // before that just restores the button.
        if (_isAfterMiss) {
            _eventBattingAnimationController.SwingMiss ();
        } else if (_isAfterReady) {
            BattingResult (true, true);
        } else {
            uiController.common.EnableTapButton ();
        }
    }

    /// <summary>
    /// 投球開始.
    /// </summary>
    protected override void ActionAnimation(){
        // Clears a charge flag left over from an earlier charge point before the next pitch
        // starts.
        _eventBattingAnimationController.SetChargePointUse (false);
        base.ActionAnimation();
        StartCoroutine (CoThrow ());
    }

    /// <summary>
    /// バッティングの結果をセットする.
    /// </summary>
    /// <returns>The result.</returns>
    /// <param name="isWhiff">If set to <c>true</c> is whiff.</param>
    /// <param name="isChargePointUse">If set to <c>true</c> is charge point use.</param>
    protected virtual void BattingResult(bool isWhiff, bool isChargePointUse = false){
        float damageWithModeBonus;
        float rawDamage;
        float vibration;

        // These defaults come from the swing; chance time and charge points overwrite them below.
        float getDamage = _eventBattingAnimationController.GetScore();
        MiniGameCutin.ResultType resultType = _eventBattingAnimationController.resultType;
        MiniGameAnimationController.ActionResultType actionResultType = _eventBattingAnimationController.actionResultType;

        var miniGameState = MiniGameHelper.GetMiniGameState ();

        // Records the mode in force for this result, since a later switch changes battingMode.
        miniGameState.miniGame.battingModeForResult = miniGameState.miniGame.battingMode;

        float bonus = 1.0f;
        // Precision mode picks a multiplier by result grade and counts the swing; in normal mode
        // bonus stays 1.
        if (miniGameState.miniGame.IsPrecisionMode()){
            miniGameState.miniGame.PrecisionModeCount++;
            switch (resultType){
            case MiniGameCutin.ResultType.Excellent:
                bonus = miniGameState.miniGame.battingModeBonusForExcellent;
                break;
            case MiniGameCutin.ResultType.Good:
                bonus = miniGameState.miniGame.battingModeBonusForGood;
                break;
            default:
                bonus = miniGameState.miniGame.battingModeBonusForMiss;
                break;
            }
        }

        // Stops every coroutine started on this component, including a pending CoThrow. A pitch
        // already resolved by a tap therefore cannot reach BattingResult(false) a second time.
        StopAllCoroutines ();

        // Chance time upgrades the result: Good or Excellent count as Excellent with the excellent
        // score, and anything else counts as Good with the good score. A charge point always
        // counts as Excellent with its own score.
        if (isChanceTimeRun || isChargePointUse){
            if(isChargePointUse){
                getDamage = _eventBattingAnimationController.GetChargePointScore();
                resultType = MiniGameCutin.ResultType.Excellent;
                actionResultType = MiniGameAnimationController.ActionResultType.PrecisionHomerunCenter;
                vibration = 80f;
            }else{
                if(resultType == MiniGameCutin.ResultType.Good || 
                    resultType == MiniGameCutin.ResultType.Excellent){
                    getDamage = _eventBattingAnimationController.GetExcellentScore();
                    resultType = MiniGameCutin.ResultType.Excellent;
                    actionResultType = MiniGameAnimationController.ActionResultType.HomerunCenter;
                    if(miniGameState.miniGame.IsPrecisionMode()){
                        bonus = miniGameState.miniGame.battingModeBonusForExcellent;
                    }
                    vibration = 80f;
                }else{
                    getDamage = _eventBattingAnimationController.GetGoodScore();
                    resultType = MiniGameCutin.ResultType.Good;
                    actionResultType = MiniGameAnimationController.ActionResultType.HitCenter;

                    if(miniGameState.miniGame.IsPrecisionMode()){
                        bonus = miniGameState.miniGame.battingModeBonusForGood;
                    }

                    vibration = 40f;
                }
            }

            // Order of steps: a score of 100 plus an event bonus of 20 gives a raw 120. A
            // precision bonus of 1.5 gives 180 as damageWithModeBonus, and a chance amulet bonus
            // of 2 makes the final damage 360.
            if(miniGameState.HasEventUniqueAdditionalBonus()){
                getDamage += miniGameState.GetEventUniqueAdditionalBonusValue();
            }

            rawDamage = getDamage;
            getDamage *= bonus;
            damageWithModeBonus = getDamage;

            if(isChanceTimeRun){
                getDamage *= miniGameState.GetChanceAmuletBonus();
            }

            uiController.common.DisableTapButton();


            //チャージポイント使用
            if (isChargePointUse) {
                var item = miniGameState.miniGame.itemData;
                var eventItemData = miniGameState.miniGame.eventItemData;
                // Without both item records, the cut-in is skipped and the charge point resolves
                // further down like any other hit.
                if(item != null && eventItemData != null){
                    _eventBattingAnimationController.SetChargePointUse(true);
                    _eventBattingAnimationController.ChargePointUseBefore();
                    _chargePointUseAnimation.gameObject.SetActive(true);
                    var corpsInfo = (CorpsInfo)miniGameState.miniGame;
                    // The use is counted and CalcResult runs before the cut-in, so
                    // BattingResultAfter later shows the reduced remaining count.
                    corpsInfo.invokeKillingBlowCount++;
                    CalcResult(resultType, actionResultType, Mathf.CeilToInt(getDamage), isChargePointUse);

                    // A positive animation type plays the cut-in and returns; Batting and
                    // BattingResultAfter then run from CoAfterChargePointUse once Show's callback
                    // fires. A type of 0 or less falls through and resolves now.
                    if(eventItemData.chargePointAnimationType > 0){
                        _chargePointUseAnimation.Setup(eventItemData.chargePointAnimationType, eventItemData.chargePointSkillName, miniGameState.playerAvatarAnimationData, 
                        () => {
                            _chargePointUseAnimation.Show(
                            () => {
                                StartCoroutine(CoAfterChargePointUse(isWhiff, damageWithModeBonus, rawDamage, getDamage, vibration, resultType, actionResultType, isChargePointUse));
                            });
                        });
                        return;
                    }
                }
            }
        } else {
            // Outside chance time and charge points, the grade is kept and only sets the vibration
            // strength: 80, 40, or 0 for a miss.
            switch (resultType){
            case MiniGameCutin.ResultType.Excellent:
                vibration = 80f;
                break;
            case MiniGameCutin.ResultType.Good:
                vibration = 40f;
                break;
            default :
                vibration = 0;
                break;
            }

            if(miniGameState.HasEventUniqueAdditionalBonus()){
                getDamage += miniGameState.GetEventUniqueAdditionalBonusValue();
            }
            rawDamage = getDamage;
            getDamage *= bonus;
            damageWithModeBonus = getDamage;


        }

        // Starts the hit animation for the final action type, which the chance-time or
        // charge-point steps may have changed.
        _eventBattingAnimationController.Batting(
            isChanceTimeRun, 
            isChargePointUse, 
            isWhiff, 
            actionResultType
        );

        BattingResultAfter (damageWithModeBonus, rawDamage, getDamage, vibration, resultType, actionResultType, isChargePointUse);
    }

    /// <summary>
    /// チャージポイント使用後の処理
    /// </summary>
    /// <returns>The charge point use after.</returns>
    /// <param name="isWhiff">If set to <c>true</c> is whiff.</param>
    /// <param name="damageWithModeBonus">Damage with mode bonus.</param>
    /// <param name="rawDamage">Raw damage.</param>
    /// <param name="getDamage">Get damage.</param>
    /// <param name="vibration">Vibration.</param>
    /// <param name="resultType">Result type.</param>
    /// <param name="actionResultType">Action result type.</param>
    /// <param name="isChargePointUse">If set to <c>true</c> is charge point use.</param>
    protected IEnumerator CoAfterChargePointUse(bool isWhiff, float damageWithModeBonus, float rawDamage, float getDamage, float vibration, MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType, bool isChargePointUse){
        // Waits for the controller's post-charge animation, then hides the cut-in and finishes the
        // hit with the values BattingResult computed.
        yield return StartCoroutine (_eventBattingAnimationController.CoChargePointUseAfter ());

        _chargePointUseAnimation.gameObject.SetActive (false);

        _eventBattingAnimationController.Batting(
            isChanceTimeRun, 
            isChargePointUse, 
            isWhiff, 
            actionResultType
        );
        BattingResultAfter (damageWithModeBonus, rawDamage, getDamage, vibration, resultType, actionResultType, isChargePointUse);
    }

    /// <summary>
    /// バッティングの結果をセットした時の処理
    /// </summary>
    /// <param name="damageWithModeBonus">Damage with mode bonus.</param>
    /// <param name="rawDamage">Raw damage.</param>
    /// <param name="getDamage">Get damage.</param>
    /// <param name="vibration">Vibration.</param>
    /// <param name="resultType">Result type.</param>
    /// <param name="actionResultType">Action result type.</param>
    /// <param name="isChargePointUse">If set to <c>true</c> is charge point use.</param>
    protected virtual void BattingResultAfter (float damageWithModeBonus, float rawDamage, float getDamage, float vibration, MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType, bool isChargePointUse){
        var miniGameState = MiniGameHelper.GetMiniGameState ();

        // The combo bonus is the part of the combo ratio above 1, applied to the mode-bonused
        // damage: 180 with a ratio of 1.5 gives ceil(90) = 90.
        if (miniGameState.miniGame.IsTeamShowdown ()) {
            var state = ShowdownServiceGenerated.New ().GetState ();
            state.comboBonus = Mathf.CeilToInt (damageWithModeBonus * (state.comboRatio - 1f));
        }

        if (miniGameState.miniGame.IsCorps ()) {
            var corpsInfo = (CorpsInfo)miniGameState.miniGame;
            // Refreshes the remaining charge count after the possible increment in BattingResult.
            uiController.common.SetTapPointUseCount (corpsInfo.itemData != null, corpsInfo.remainInvokeKillingBlowCount - corpsInfo.invokeKillingBlowCount);

        }
        // Raw points leave out the mode and chance multipliers, and each hit is rounded up before
        // it is added.
        miniGameState.miniGame.rawActionPoint += Mathf.CeilToInt (rawDamage);

        ShakeCamera (vibration);
        // Damage is rounded up, so 12.1 counts as 13.
        Result (resultType, actionResultType, Mathf.CeilToInt(getDamage), isChargePointUse);
    }


    /// <summary>
    /// 投球処理.
    /// </summary>
    private IEnumerator CoThrow(){
        // Holds the next pitch until the pause ends.
        while(isPausing){
            yield return null;
        }
        // Applies a mode switch that was tapped while switching was not allowed.
        if(_toSwitchMode){
            SwitchMode();
        }
        // Both flags reset for every pitch, so taps during CoReady take the plain swing path in
        // OnClickButton.
        _isAfterMiss = false;
        _isAfterReady = false;
        uiController.common.EnableTapButton ();
        _eventBattingUiController.HideBallStatus ();

        yield return StartCoroutine (_eventBattingAnimationController.CoReady (throwCount, isChanceTimeRun));

        // The counter shows the pitches left: 10 in total on the 3rd action leaves 7.
        _counter.count = _actionAmount - _actionCount;
        yield return StartCoroutine (_eventBattingAnimationController.CoThrow (throwCount, () => {
            _isAfterReady = true;
        }, isChanceTimeRun));

        // From here the pitch has passed, so a late tap only plays SwingMiss.
        _isAfterMiss = true;

        // Outside chance time, the short delay still lets a tap resolve the pitch first; in chance
        // time the result follows at once.
        if(!isChanceTimeRun){
            yield return new WaitForSeconds (0.3f);
        }

        // Reached only when no tap resolved the pitch, since a tap's BattingResult ends this
        // coroutine with StopAllCoroutines.
        BattingResult (false);
    }

    /// <summary>
    /// 投球結果の処理.
    /// </summary>
    /// <returns>The result.</returns>
    /// <param name="resultType">Result type.</param>
    /// <param name="actionResultType">Action result type.</param>
    /// <param name="damage">Damage.</param>
    /// <param name="isChargePointUse">If set to <c>true</c> is charge point use.</param>
    protected override IEnumerator CoResult(MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType, int damage, bool isChargePointUse){
        // Shows the pitch type before the base result sequence runs.
        _eventBattingUiController.ShowBallStatus (_eventBattingAnimationController.throwType);
        yield return StartCoroutine (base.CoResult (resultType, actionResultType, damage, isChargePointUse));
    }

    /// <summary>
    /// 結果表示時に呼ばれる.
    /// </summary>
    protected override void OnResultComplete(){
        base.OnResultComplete ();
        // Rechecks life after every result, so the low-HP effect tracks the damage taken so far.
        SetLowHitPointEffect ();
    }

    /// <summary>
    /// Sets the low hit point effect.
    /// </summary>
    public void SetLowHitPointEffect(){
        if (_isUseLowHpEffect) {
            //体力のパーセントを取得する.
            //実行中の試行で発生しているダメージを反映させるため、argparamから減算する
            var practiceState = PracticeRaidServiceGenerated.New().GetState();
            // The float cast avoids integer division. Remaining life 1000, actionPoint 800 and
            // life 1000 give 0.2, which is below the default 0.25, so the effect plays.
            int UserlosLife = practiceState.raidInfo.userRaid.remainLife - practiceState.raidInfo.actionPoint;
            float lifePercnet = (float)UserlosLife / practiceState.raidInfo.userRaid.raidData.life;
            if (lifePercnet < _lowHpPercent) {
                _lowHitPointEffect.PlayEffect (true);
            } else {
                _lowHitPointEffect.PlayEffect (false);
            }
        }
    }

    /// <summary>
    /// 後処理.
    /// </summary>
    protected override IEnumerator CoEnd(){
        _eventBattingUiController.HideBallStatus ();
        yield return StartCoroutine (base.CoEnd ());
    }

    /// <summary>
    /// モード切り替えボタンをタップした時.
    /// </summary>
    private void OnTapSwitchMode(){
        // Switches at once when allowed; otherwise queues the switch for the next CoThrow.
        if(_canSwitchMode){
            SwitchMode();
        }else{
            _toSwitchMode = true;
        }
    }

    /// <summary>
    /// モード切り替え.
    /// </summary>
    private void SwitchMode(){
        var miniGameState = MiniGameHelper.GetMiniGameState ();
        var currentMode = miniGameState.miniGame.battingMode;
        var nextMode = Obtero.Const.MinigameBattingMode.Normal;

        // Toggles between Normal and Precision; any other mode becomes Normal.
        if (currentMode == Obtero.Const.MinigameBattingMode.Normal) {
            nextMode = Obtero.Const.MinigameBattingMode.Precision;
        } else {
            nextMode = Obtero.Const.MinigameBattingMode.Normal;
        }

        miniGameState.miniGame.battingMode = nextMode;
        uiController.common.SwitchBattingMode (nextMode);
        _eventBattingAnimationController.SwitchBattingMode (nextMode);

        // Clears the queued request so the next CoThrow does not switch again.
        _toSwitchMode = false;

    }
}
