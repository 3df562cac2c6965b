/*
 * Drives the duel stage screen by reading the shared DuelState from DuelLogic and steering rival,
 * ally, UI, avatar and ground-animation components from it. Setup must run before StartShow.
 * StartShow either resumes a minigame already in progress or enters the idle loop, where
 * RepeatCheck runs once a second to refresh the UI and, while gameState is None, poll the server
 * when the polling timer ends. A start tap checks physical and amulets, stops polling and the
 * loop, shows the explanation board once, then prepares and starts the minigame.
 * OnMinigameComplete restores the stage and returns to the idle loop after a refresh. gameState
 * works as a lock: taps and polling proceed only while it is None, and animations hold it at
 * Animating until their callbacks reset it.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Logic;
using static Obtero.Const;

public class DuelController : BaseScript
{
    /// <summary>
    /// Shared no-argument callback type for update, animation and event completions.
    /// </summary>
    public delegate void CompleteDelegate();

    [SerializeField]
    private DuelUIController _uiController;
    [SerializeField]
    private DuelAllyController _allyController;
    [SerializeField]
    private DuelRivalController _rivalController;
    [SerializeField]
    private DuelGroundAnimation _groundAnimation;
    [SerializeField]
    private DuelUniqueCheerAnimation _cheerAnimation;
    [SerializeField]
    private DuelNpcTeamLevelAnimation _teamLevelAnimation;
    [SerializeField]
    private DuelBonusTimeAnimation _bonusTimeAnimation;
    [SerializeField]
    private DuelPlayerAvatar _playerAvatar;
    [SerializeField]
    private Transform _avatarGround;
    [SerializeField]
    private Transform _avatarRoot;
    [SerializeField]
    private List<Animation> _componentAnimationList;

    /// <summary>
    /// Raised when the player taps start with less physical than _state.needPhysical; the tap is
    /// then dropped.
    /// </summary>
    public event CompleteDelegate onRecoveryPhysical;

    /// <summary>
    /// Started with _state.pollingTimeInterval and stopped during requests, minigames and
    /// bonus-time animations so no background poll overlaps them.
    /// </summary>
    private RealtimeIntervalTimer _pollingTimer           = new RealtimeIntervalTimer();
    /// <summary>
    /// Seconds left on the polling timer, captured by Pause so Resume restarts with the remainder;
    /// it starts at 0, so Resume without an earlier Pause starts the timer with 0.
    /// </summary>
    private float                 _remainPollingInterval  = 0f;

    /// <summary>
    /// State reference from DuelLogic, fetched again in Setup and after each successful update in
    /// OnUpdateInfo.
    /// </summary>
    private DuelState _state;

    public DuelUIController uiController { get { return _uiController; } }
    public DuelAllyController allyController { get { return _allyController; } }
    public DuelRivalController rivalController { get { return _rivalController; } }
    public DuelGroundAnimation groundAnimation { get { return _groundAnimation; } }
    public DuelPlayerAvatar duelPlayerAvatar { get { return _playerAvatar; } }
    public Transform avatarGround { get { return _avatarGround; } }
    public Transform avatarRoot { get { return _avatarRoot; } }
    public RealtimeIntervalTimer pollingTimer { get { return _pollingTimer; } }

    public override void Awake()
    {
        base.Awake();
        // as the scene file wired: the start button
        WireTaps("OnTapStartGame");
    }

    public void Setup()
    {
        // Must come first: the calls below read _state.player, currentMinigameType and the bonus
        // point.
        _state = DuelLogic.GetState();
        _rivalController.Setup();
        _uiController.Setup(this);
        // The start button stays disabled until StartShowInternal enables it.
        _uiController.CanTapStartButton(false);
        _playerAvatar.Setup(_state.player);
        ReadyForBattle(_state.currentMinigameType);

        // ボーナスタイムの設定
        DuelAvatar tireAvatar = null;
        // The tire avatar goes to the ground animation only while the bonus point is below max; at
        // max it stays null and no tire run is set up.
        if( !_state.IsBonusTimePointMax() ) {
            tireAvatar = _rivalController.bonusAvatar;
        }

        _groundAnimation.Setup(_rivalController.GetOpponentAvatars(), tireAvatar);
        _teamLevelAnimation.Setup(this);
        _bonusTimeAnimation.Setup(this);
        _allyController.Setup(this);
        PlayBGM();

    }

    public void StartShow()
    {
        // Gaming means a minigame was in progress, so control goes straight back into it and the
        // idle loop is skipped.
        if (_state.gameState == EventStageState.GameState.Gaming)
        {
            StartMinigameInternal();
        }
        else
        {
            // Read before StartShowInternal, which overwrites gameState with None.
            bool isTransitionedFromMiniGame = (_state.gameState == EventStageState.GameState.GamePlay);
            StartShowInternal();

            _pollingTimer.Start(_state.pollingTimeInterval);

            if (isTransitionedFromMiniGame)
            {
                // ミニゲームを終えたら、ゲーム開始前にNPCのチームレベルをチェックして
                // 変化していたらアニメーション
                if(_state.npcTeamLevelBefore.HasValue && _state.npcTeamLevelAfter.HasValue)
                {
                    // The team-level animation sets gameState to Animating, so the idle loop skips
                    // polling until it finishes.
                    PlayNpcTeamLevelChange(_state.npcTeamLevelBefore.Value, _state.npcTeamLevelAfter.Value);
                }
            }
        }
    }

    void StartShowInternal()
    {
        // None is the idle state that the start tap and the polling check both require.
        _state.gameState = EventStageState.GameState.None;

        _allyController.PlayAction();

        _uiController.CanTapStartButton(true);
        _uiController.Resume();

        // Cancelling first keeps a second StartShowInternal call, such as from both
        // OnMinigameComplete paths, from stacking two loops.
        CancelInvoke("RepeatCheck");
        // First call after one second, then every second.
        InvokeRepeating("RepeatCheck", 1, 1);
    }

    void RepeatCheck()
    {
        if (IsDestroiedObject(this) || SceneManager.Instance.isChanging) return;

        // Remaining time keeps updating in every state except Gaming.
        if (_state.gameState != EventStageState.GameState.Gaming)
        {
            uiController.UpdateRemainTime();
        }

        // Polling and per-second UI and ally checks run only while idle.
        if (_state.gameState != EventStageState.GameState.None) return;

        CheckPolling();
        uiController.RepeatCheck();
        _allyController.RepeatCheck();
    }

    void CheckPolling()
    {
        // Polls only when the timer has ended and no application-wide execution is running;
        // otherwise the check runs again on the next tick.
        if (_pollingTimer.CheckEnded() && !ApplicationLogic.Instance.isDuringExecution)
        {
            Debug.Log("check polling");

            // Background polls show no loading indicator, and a success runs OnUpdateInfo.
            UpdateInfo(false, OnUpdateInfo);
        }
    }

    void UpdateInfo(bool showLoading, CompleteDelegate onComplete, CompleteDelegate onFailure = null)
    {
        // Stopped so no second poll starts while this request is pending; OnUpdateInfo or
        // UpdateInfoFailure restarts it.
        _pollingTimer.Stop();

        DuelLogic.UpdateInfo(showLoading,
        () => {
            UpdateInfoSuccess(onComplete);
        },
        (meta) => {
            UpdateInfoFailure(meta);
            // onFailure runs only if one was given and the controller is still alive outside a
            // scene change.
            if (onFailure == null || IsDestroiedObject(this) || SceneManager.Instance.isChanging) return;
            onFailure();
        });
    }

    void UpdateInfoSuccess(CompleteDelegate onComplete)
    {
        // Drops the callback if the object is destroyed or the scene is changing.
        if (IsDestroiedObject(this) || SceneManager.Instance.isChanging) return;

        if ( onComplete != null ) onComplete();
    }

    void UpdateInfoFailure(Metadata metadata)
    {
        if (IsDestroiedObject(this) || SceneManager.Instance.isChanging) return;

        // The result is ignored here; CheckError may open the bonus-expired dialog or defer to
        // DuelLogic.CheckError.
        CheckError(metadata);

        if (metadata.error != null && metadata.error.errorId == ErrorData.ErrorId.InvalidClientData)
        {
            // HandleError calls CheckError again and reaches SystemMessageManager only when it
            // returns false.
            HandleError(metadata);
        }

        // After a failure polling resumes at the full interval, except under event maintenance,
        // where the timer stays stopped.
        if (metadata.error == null || metadata.error.errorId != ErrorData.ErrorId.EventUnderMaintenance)
        {
            _pollingTimer.Start(_state.pollingTimeInterval);
        }
    }

    void OnUpdateInfo()
    {
        _state = DuelLogic.GetState();

        // Update後Reentry判定
        if(_state.reentryRequired) {
            // Reentry calls Enter and then OnUpdateInfo again, which re-reads the state; a failure
            // restarts polling unless the event is under maintenance.
            DuelLogic.Enter(
            () =>
            {
                UpdateInfoSuccess(OnUpdateInfo);
            },
            (meta) =>
            {
                UpdateInfoFailure(meta);
            });
            return;
        }

        // A successful refresh restarts polling at the full interval.
        _pollingTimer.Start(_state.pollingTimeInterval);
        _uiController.OnStateUpdated();

        _allyController.OnStateUpdated();
    }

    public void StopGame()
    {
        // Only polling stops; the RepeatCheck loop keeps running.
        _pollingTimer.Stop();
    }

    public void Pause()
    {
        // Captured before Stop so Resume can restart from what was left.
        _remainPollingInterval = _pollingTimer.GetRemainSeconds();
        _pollingTimer.Stop();

        _allyController.StopAction();
    }

    public void Resume()
    {
        _pollingTimer.Start(_remainPollingInterval);

        _allyController.PlayAction();
    }

    void PlayComponentAnimation() {
      
        // Paired with StopComponentAnimation: stopped when a minigame starts and played again when
        // it completes.
        for (var i = 0; i < _componentAnimationList.Count; i++){
            _componentAnimationList[i].Play();
        }
    }

    void StopComponentAnimation() {
        for (var i = 0; i < _componentAnimationList.Count; i++){
            _componentAnimationList[i].Stop();
        }
    }

    void OpenExplanationBoard(ExplanationBoardScene.CompleteDelegate onComplete)
    {
        int eventId = (int)_state.eventId;
        // PitchingDuel has its own explanation; every other minigame type shares the Duel one.
        TutorialManager.Explanation explanation = _state.currentMinigameType == MinigameType.PitchingDuel ? TutorialManager.Explanation.MinigameDuelPitching : TutorialManager.Explanation.Duel;
        bool hadReadExplanation = TutorialManager.Instance.HasReadExplanation(eventId, explanation);
        if ( !hadReadExplanation )
        {
            ExplanationBoardScene.SceneParam param = new ExplanationBoardScene.SceneParam(explanation, onComplete);
            ExplanationBoardScene.Open(param);
            // Marked read when opened, so each explanation shows once per event id; onComplete
            // goes to the board scene here and is called directly otherwise.
            TutorialManager.Instance.ReadExplanation(eventId, explanation);
        }
        else
        {
            if ( onComplete != null ) onComplete();
        }
    }

    void OnTapStartGame()
    {
        Debug.Log("OnTapStartGame");

        // Taps are ignored unless idle.
        if (_state.gameState != EventStageState.GameState.None) return;

        SoundManager.Instance.PlaySE(SeId.OK);

        if(MyUserData.Instance.physical < _state.needPhysical) {
            if(onRecoveryPhysical != null) { onRecoveryPhysical(); }
            return;
        }

        // アミュレットスイッチ中に、アミュレットの所持数が0以下の場合
        if (_uiController.IsAmuletSwitchOn() && _state.GetChanceAmuletAmount() <= 0)
        {
            // With the amulet switch on and no amulets, the window's first callback runs
            // ExcuteAmuletSwitch and then starts the minigame.
            AmuletSwitcher.OpenAmuletNotEnoughWindow(delegate()
            {
                _uiController.ExcuteAmuletSwitch();
                this.ExcuteStartMinigame();
            }, null, null);
            return;
        }
        this.ExcuteStartMinigame();
    }

    // minigame開始実行
    private void ExcuteStartMinigame()
    {
        _uiController.CanTapStartButton(false);
        // Polling and the repeat loop stay off for the minigame; StartShowInternal restarts them
        // after OnMinigameComplete.
        _pollingTimer.Stop();
        CancelInvoke("RepeatCheck");


        // StartMinigame runs once the explanation closes, or right away if it was already read.
        OpenExplanationBoard(StartMinigame);
    }

    void StartMinigame()
    {
        // Captured now because the callbacks below use it after the request returns.
        UserRivalData userRival = _rivalController.currentRival.userRivalData;
        // Two requests in sequence, PrepareStart then Start; a failure in either goes to
        // HandleError.
        DuelLogic.PrepareStart(userRival.rivalId,
        () =>
        {
            // ボーナスタイムpointが満タンになったらボーナスタイム開始を案内する
            if (!_state.isShowingBonusFever && _state.IsBonusTimePointMax())
            {
                // No minigame runs when the bonus point has just filled; the dialog's OK runs
                // OnMinigameComplete, and clearing restartMinigame makes it take the full
                // stage-restore path.
                _state.restartMinigame = false;
                SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("duel_minigame_start_bonus_time_dialog_title"),
                    Localization.instance.Get("duel_minigame_start_bonus_time_dialog_message"), SystemMessageManager.DialogButtonType.Ok, OnMinigameComplete);
                return;
            }

            // ボーナスタイムが終了していたらボーナスタイム終了を案内する
            if ((_state.isShowingBonusFever && !_state.IsBonusTimePointMax()) 
                || (!_state.IsBonusTimePointMax() && userRival.rivalData.type == RivalData.Type.Bonus))
            {
                _state.restartMinigame = false;
                SystemMessageManager.Instance.OpenDialog(Localization.instance.Get("duel_minigame_end_bonus_time_dialog_title"),
                    Localization.instance.Get("duel_minigame_end_bonus_time_dialog_message"), SystemMessageManager.DialogButtonType.Ok, OnMinigameComplete);
                return;
            }


            DuelLogic.Start(
            () =>
            {
                StartMinigameInternal();
                // Cleared after StartMinigameInternal, which reads the flag to skip stage teardown
                // on a restart.
                _state.restartMinigame = false;
            },
            (meta) =>
            {
                HandleError(meta);
            });
        },
        (meta) =>
        {
            HandleError(meta);
        });
    }

    void StartMinigameInternal()
    {
        // Gaming stops remaining-time updates and polling in RepeatCheck.
        _state.gameState = EventStageState.GameState.Gaming;

        _state.SaveResumeData();

        // On a restart the stage is still torn down from the previous round, so these steps are
        // skipped.
        if (!_state.restartMinigame) {

            _playerAvatar.Stand();
            _rivalController.currentRival.Stand();
            _rivalController.DisableChangeButton();
            _allyController.StopAction();

            _uiController.Pause();
            _groundAnimation.Hide();
            StopComponentAnimation();

            _uiController.ShowAlphaShield();
        }

        _uiController.UpdatePhysical();
        // OnMinigameComplete is the completion callback for the minigame.
        DuelLogic.StartMinigame(_rivalController.currentRival.userRivalData, OnMinigameComplete);
    }

    public void OnMinigameComplete()
    {
        // Animating keeps polling off until StartShowInternal sets None again.
        _state.gameState = EventStageState.GameState.Animating;

        _uiController.UpdateChanceAmuletAmount();

        _uiController.UpdateTeamBattingPoint(false, true);
        _uiController.UpdateTeamPitchingPoint(false, true);

        _uiController.UpdateBonusFever();

        // リスタートだった場合
        if(_state.restartMinigame){
            // Waits one frame and then calls StartMinigame again, leaving the stage hidden and
            // gameState at Animating.
            StartCoroutine(RestartMinigame());
            return;
        }

        _groundAnimation.Show();
        PlayComponentAnimation();
        _uiController.HideAlphaShield();

        ReadyForBattle(_state.currentMinigameType);

        _rivalController.currentRival.UpdateHp(_state.duelInfo.afterUserRival);
        _rivalController.EnableChangeButton();
        PlayBGM();

        // Refreshes with a loading indicator. On success the idle loop restarts, rivals refresh,
        // and OnUpdateInfo re-reads the state and restarts polling. On failure only
        // StartShowInternal runs, so the screen still becomes usable.
        UpdateInfo(true, () => {
            StartShowInternal();
            _rivalController.UpdateRivals();
            OnUpdateInfo();
        }, StartShowInternal);
    }

    System.Collections.IEnumerator RestartMinigame(){
        // Yields one frame before continuing.
        yield return 0;
        StartMinigame();
    }

    void ReadyForBattle(MinigameType currentMinigameType)
    {
        // In PitchingDuel the player pitches and the rival bats; any other type swaps the roles.
        if( currentMinigameType == MinigameType.PitchingDuel ) {
            _playerAvatar.PlayPitchingWait();
            _rivalController.currentRival.PlayBat();
        }else{
            _playerAvatar.PlayBat();
            _rivalController.currentRival.PlayPitchingWait();
        }
    }

    void OnTapChangeRival()
    {
        SoundManager.Instance.PlaySE(SeId.Button);

        // Disabled while the rival changes and re-enabled in the change callback.
        _uiController.CanTapStartButton(false);

        _rivalController.ChangeRival(() => 
        {
            _uiController.CanTapStartButton(true);

            ReadyForBattle(_state.currentMinigameType);
            _rivalController.SetPositionUpIcon(_state.currentMinigameType);
        });
    }

    void HandleError(Metadata meta)
    {
        // A true result means a special case was handled; only the rest go to the generic handler.
        if( CheckError(meta) ) return;
        SystemMessageManager.Instance.HandleError(meta);
    }

    // 一般的なエラー処理以外はtrue
    public bool CheckError(Metadata meta)
    {
        // No error returns false, so HandleError passes the metadata to SystemMessageManager.
        if (meta.error == null) return false;

        ErrorData.ErrorId errorId = meta.error.errorId;

        // An expired bonus time clears the restart flag on a freshly fetched state and shows the
        // message; OK runs OnMinigameComplete to restore the stage.
        if (errorId == ErrorData.ErrorId.DuelBonusTimeExpired) {
            DuelState currentState = DuelLogic.GetState();
            currentState.restartMinigame = false;
            SystemMessageManager.Instance.OpenDialog(string.Empty, meta.message, SystemMessageManager.DialogButtonType.Ok, OnMinigameComplete);
        }else{
            // Any other error takes DuelLogic.CheckError's verdict.
            return DuelLogic.CheckError(meta);
        }

        return true;
    }

    public override void Format()
    {
        base.Format();
        // Stops the repeat loop when the controller is formatted.
        CancelInvoke("RepeatCheck");
    }

    public void CheckCanNpcBack(DuelBaseAnimation duelAnimation, int allyAvatarIndex)
    {
        // The animation checks its opponent first; then the rival avatar matched by that animation
        // and index, if any, returns to its first animation.
        duelAnimation.CheckOpponentBack(allyAvatarIndex);

        DuelRivalAvatar rivalAvatar = _rivalController.FindAvatarByFirstAnimation(duelAnimation, allyAvatarIndex);
        if(rivalAvatar != null) {
            rivalAvatar.BackToFirstAnimation();
        }
    }

    // チーム変動演出
    public void PlayNpcTeamLevelChange(int levelBefore, int levelAfter) {
        // Animating plus the clear shield block taps and polling until the animation callback sets
        // None and hides the shield.
        _state.gameState = EventStageState.GameState.Animating;
        ShieldManager.Instance.DisplayClearShield();
        _teamLevelAnimation.Show(levelBefore, levelAfter, () => {
            _state.gameState = EventStageState.GameState.None;
            ShieldManager.Instance.HideClearShield();
        });
    }

    // スピード応援アニメーション
    public void ShowUniqueCheer(bool isImmediate)  {
        // アニメーション中には出さない
        if (_cheerAnimation.IsMoving()) return;
        
        // Skipped while the cheer animation is already moving, so the call has no effect
        // mid-animation.
        _cheerAnimation.Play(isImmediate);
    }

    // スピード応援消し
    public void HideUniqueCheer(bool isImmediate) {
        _cheerAnimation.AvatarLeave(isImmediate);
    }


    //============================================================
    // ボーナスタイム演出
    //============================================================
    public void PlayBonusTime(CompleteDelegate onComplete)
    {
        // Polling stops while Enter runs. On success it restarts, rivals refresh and the animation
        // plays; on failure UpdateInfoFailure may restart polling and the state returns to None.
        _state.gameState = EventStageState.GameState.Animating;
        _pollingTimer.Stop();

        DuelLogic.Enter(() => {
            UpdateInfoSuccess(() =>
            {
                _pollingTimer.Start(_state.pollingTimeInterval);
                _rivalController.UpdateRivals();                    
                PlayBonusTimeInternal(onComplete);                                    
            });
        },
        (meta) => {
            UpdateInfoFailure(meta);
            _state.gameState = EventStageState.GameState.None;
        });
    }

    private void PlayBonusTimeInternal(CompleteDelegate onComplete) {
        _state.gameState = EventStageState.GameState.Animating;
        ShieldManager.Instance.DisplayClearShield();
        // BGM is chosen by the bonus point, so the bonus-time track plays once that point is max.
        PlayBGM();

        _rivalController.ResetBounsRivalPosition();

        _bonusTimeAnimation.Play(() => {
            // After the animation the bonus avatar takes the bonus batter data and becomes the
            // current rival, with roles forced to PitchingDuel whatever the current minigame type
            // is.
            _rivalController.bonusAvatar.UpdateRivalData(_state.bonusBatterRival);
            _rivalController.bonusAvatar.ReadyForBattle();
            _rivalController.SetRival(_rivalController.bonusAvatar);
            ReadyForBattle(MinigameType.PitchingDuel);
            _cheerAnimation.PlayCheer();
            _state.gameState = EventStageState.GameState.None;
            ShieldManager.Instance.HideClearShield();

            if (onComplete != null) onComplete();
        });
    }

    // ボーナスタイム終了
    public void BonusTimeEnd() {
        _state.gameState = EventStageState.GameState.Animating;
        ShieldManager.Instance.DisplayClearShield();

        _uiController.CanTapStartButton(false);
        _rivalController.DisableChangeButton();
        PlayBGM();

        _rivalController.ResetBounsRivalPosition();
        // The two callbacks are independent: the leaving bonus avatar starts the tire run, while
        // BackToNormal re-arms the stage and unlocks input.
        _rivalController.bonusAvatar.Leave(() => {
            _groundAnimation.tireRunningAnimaion.Setup(_rivalController.bonusAvatar);
            _groundAnimation.tireRunningAnimaion.Play();
        }, true);

        _rivalController.BackToNormal(() => {
            ReadyForBattle(_state.currentMinigameType);
            _uiController.CanTapStartButton(true);
            _rivalController.EnableChangeButton();
            _state.gameState = EventStageState.GameState.None;
            ShieldManager.Instance.HideClearShield();
        });
    }

    //=================================================
    // このイベントでしか使わない、関係ない処理
    // アニメーション関係
    //=================================================

    public void AllStand() {
        _playerAvatar.Stand();
        _rivalController.Stand();
        _allyController.Stand();
        _cheerAnimation.Stand();
    }

    public void TurnToPositon(Vector3 targetPosition) {
        _playerAvatar.TurnToPositon(targetPosition);
        _rivalController.TurnToPositon(targetPosition);
        _allyController.TurnToPositon(targetPosition);
        _cheerAnimation.TurnToPositon(targetPosition);
    }

    //=================================================
    // サウンド関連
    //=================================================

    public void PlayBGM() {
        // The bonus-time track plays while the bonus point is max; otherwise the normal stage
        // track plays.
        BgmId bgmId = _state.IsBonusTimePointMax() ? BgmId.DuelBonusTime : BgmId.DuelStage;
        SoundManager.Instance.PlayBGM(bgmId);
    }

    //=================================================
    // イベント終了演出
    //=================================================

    public void EventEnd() {
        _groundAnimation.StopAll();
        // Moves the avatars off screen by the same offset the ground animation uses to hide
        // itself.
        _avatarRoot.localPosition = new Vector3(0f, -2000f, 0f);

        // Polling stops only when previous game data exists and is completed; otherwise it keeps
        // running.
        if(_state.previousGameData != null && _state.previousGameData.IsCompleted()) {
            _pollingTimer.Stop();
        }
    }
}
