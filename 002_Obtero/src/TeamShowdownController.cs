/*
 * Runs the team showdown screen as a small state machine whose showdownState lives in the shared
 * object from TeamShowdownLogic.GetState. None means idle: taps are accepted and the once-a-second
 * RepeatCheck polls the server. Animating blocks both, and Gaming marks a running minigame. Setup
 * wires the avatars and UI, StartScene brings in the first rival, and NextRival always returns to
 * None and restarts polling. A start tap passes physical, explanation and amulet checks, then
 * PrepareStart and DoStartMinigame, which pause the scene. OnMinigameComplete either replays or
 * goes through SetupFromResult, the win and experience animations and NextGame, which picks the
 * next rival or re-enters to show a new rival team.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;

using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Logic;

/// <summary>
/// Holds serialized references to the scene's avatars, gauge and one-shot animation components; the
/// read-only properties expose the UI and the three avatar holders to collaborators.
/// </summary>
public class TeamShowdownController : BaseScript
{
    [SerializeField]
    private TeamShowdownUIController _uiController;
    public TeamShowdownUIController uiController
    {
        get { return _uiController; }
    }

    [SerializeField]
    private TeamShowdownPlayerAvatar _playerAvatar;
    public TeamShowdownPlayerAvatar playerAvatar
    {
        get { return _playerAvatar; }
    }

    [SerializeField]
    private TeamShowdownTeammateAvatarController _teammateAvatarController;
    public TeamShowdownTeammateAvatarController teammateAvatarController
    {
        get { return _teammateAvatarController; }
    }

    [SerializeField]
    private TeamShowdownRivalAvatarController _rivalAvatarController;
    public TeamShowdownRivalAvatarController rivalAvatarController
    {
        get { return _rivalAvatarController; }
    }

    [SerializeField]
    private TeamShowdownPlayerLevelGauge _playerLevelGauge;

    [SerializeField]
    private TeamShowdownRareSchoolTxt _npcSchoolAppearAnimation;

    [SerializeField]
    private TeamShowdownPlayerWinAnimation _playerWinAnimation;
    [SerializeField]
    private TeamShowdownPlayerLevelupTxt _playerLevelUpAnimation;
    [SerializeField]
    private TeamShowdownGetIncentiveAnimation _getIncentiveAnimation;
    [SerializeField]
    private TeamShowdownWinAllRivalAnimation _winAllRivalAnimation;
    [SerializeField]
    private TeamShowdownTeamworkTimeTxt _startTeamworkTimeAnimation;

    public TeamShowdownAvatarLevelEffect avatarLevelEffectPrefab;

    public delegate void CompleteDelegate();
    /// <summary>
    /// Raised by OnStartButtonClick when the user's physical value is below state.needPhysical; in
    /// that case the minigame is not started.
    /// </summary>
    public event CompleteDelegate onRecoveryPhysical;

    public Transform cardRoot;
    public GameObject cardImagePrefab;
    public AnimationPrefab cardSmokeAnimation;

    /// <summary>
    /// Paces server polling in CheckPolling. It is stopped while a request is out or a minigame
    /// runs, and restarted with state.pollingTimeInterval whenever the state is refreshed or goes
    /// back to idle.
    /// </summary>
    public RealtimeIntervalTimer pollingTimer = new RealtimeIntervalTimer();

    public override void Awake()
    {
        base.Awake();
        // as the scene file held it: the UI with its parts, deeper than the placeholders reach
        Destroy(_uiController.gameObject);
        // Resources.Load uses the type name as its asset path, so the prefab must carry that exact
        // name under a Resources folder. This must run before Setup, which reads several members
        // of the new instance.
        _uiController = Instantiate(Resources.Load<TeamShowdownUIController>(typeof(TeamShowdownUIController).Name), transform);
        // as the scene file wired: the start button
        WireTaps("OnStartButtonClick");
    }

    public void Setup()
    {
        // Every method here re-reads the state through GetState instead of caching it, so changes
        // written by the logic layer are seen at once.
        TeamShowdownState state = TeamShowdownLogic.GetState();
        _playerAvatar.SetUp(this, state.player);
        _uiController.playerInfoDisplay.Setup(state.player);
        // The teammate controller receives UpdateBattlePoint as its callback, which refreshes both
        // team point displays with the animated flag.
        _teammateAvatarController.SetUp(this, UpdateBattlePoint);
        _rivalAvatarController.SetUp(this);
        _uiController.rivalInfoDisplay.Hide();
        _uiController.Setup(this);
        _playerWinAnimation.Setup(this);
        _playerLevelGauge.SetupLevel(state.player.showdownPlayerStatus.level, state.player.showdownPlayerStatus.experiencePoint ?? 0);
        // A missing experience value is treated as 0 here and everywhere else in this class.
        long exp = state.player.showdownPlayerStatus.experiencePoint ?? 0;
        _playerLevelGauge.SetupLevel(state.player.showdownPlayerStatus.level, exp);
        _npcSchoolAppearAnimation.Hide();

        // Reset on each Setup, so the first-use flag for the BP card starts over with every scene
        // entry.
        state.isFirstUseBpCard = true;
    }

    public void StartScene()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        // A saved Gaming state means a minigame was interrupted. After the rival arrives,
        // DoStartMinigame runs directly and skips the start button, physical, explanation and
        // amulet checks and PrepareStart.
        if (state.showdownState == TeamShowdownState.ShowdownState.Gaming)
        {
            NextRival(() => DoStartMinigame());
        }
        else
        {
            NextRival();
        }
    }

    /// <summary>
    /// Scheduled by name through InvokeRepeating in NextRival and cancelled in SkipAndPause. It
    /// returns early after destruction or during a scene change, and does nothing unless the state
    /// is None, so polling and teamwork checks pause during animations and games.
    /// </summary>
    private void RepeatCheck()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        if (IsDestroiedObject(this) || Beltelio.Singleton<SceneManager>.Instance.isChanging)
        {
            return;
        }
        if (state.showdownState != TeamShowdownState.ShowdownState.None)
        {
            return;
        }
        CheckPolling();
        _uiController.RepeatCheck();
        CheckTeamworkImprovementTime();
        _teammateAvatarController.RepeatCheck();
    }

    private void CheckPolling()
    {
        // Fires only when the interval has elapsed and no other application request is executing.
        if (pollingTimer.CheckEnded() && !ApplicationLogic.Instance.isDuringExecution)
        {
            // Stopped before the request, so it cannot fire again while a request is outstanding.
            pollingTimer.Stop();
            TeamShowdownState state = TeamShowdownLogic.GetState();
            // Returning here leaves the timer stopped. Polling resumes only when NextRival or
            // OnStateUpdated starts it again.
            if (!state.eventId.HasValue)
            {
                Debug.LogError("TeamShowdownState.eventId is null");
                return;
            }
            TeamShowdownLogic.UpdateInfo(delegate()
                {
                    if (IsDestroiedObject(this) || Beltelio.Singleton<SceneManager>.Instance.isChanging) {
                        return;
                    }
                    // On success, OnStateUpdated restarts the timer itself, or hands over to
                    // Reentry when reentry is required.
                    OnStateUpdated();
                }, delegate(Metadata metadata)
                {
                    if (IsDestroiedObject(this) || Beltelio.Singleton<SceneManager>.Instance.isChanging) {
                        return;
                    }
                    CheckError(metadata);
                    // On failure, the error is checked and polling resumes after a full interval.
                    pollingTimer.Start(state.pollingTimeInterval);
                });
        }
    }

    private void CheckTeamworkImprovementTime()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        if (state.showdownState != TeamShowdownState.ShowdownState.None)
        {
            return;
        }
        // The UI flag records which mode is on screen, so work happens only when it differs from
        // the current teamwork-time result.
        bool isTeamworkTime = state.IsTeamworkTime();
        if (_uiController.isShowingTeamworkTimeUI == isTeamworkTime)
        {
            return; // 遷移なし
        }

        // Entering teamwork time plays an intro and sets the state to Animating under a clear
        // shield. That blocks taps and RepeatCheck until the second callback restores None.
        // Leaving teamwork time only switches the UI, with no animation.
        if (isTeamworkTime) {
            state.showdownState = TeamShowdownState.ShowdownState.Animating;
            Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield(null);
            _startTeamworkTimeAnimation.Setup();
            _startTeamworkTimeAnimation.gameObject.SetActive(true);
            _startTeamworkTimeAnimation.Show(
                delegate() {
                    _uiController.SetTeamworkTimeUI();
                    PlayStageAnimation(isTeamworkTime);
                },
                delegate() {
                    state.showdownState = TeamShowdownState.ShowdownState.None;
                    Beltelio.Singleton<ShieldManager>.Instance.HideClearShield(null);
                }
            );
        } else {
            _uiController.SetNotTeamworkTimeUI();
        }
    }

    private void PlayStageAnimation(bool isTeamwork)
    {
        // Restarts the idle loops of every avatar in the teamwork or normal variant. The rival
        // pitches only when a current rival exists.
        _rivalAvatarController.PlayCheer(isTeamwork);
        TeamShowdownRivalAvatar rival = _rivalAvatarController.currentRivalPlayer;
        if (rival != null)
        {
            rival.PlayRandomPitching(isTeamwork);
        }
        _playerAvatar.PlayRandomBatting(isTeamwork);
        _teammateAvatarController.Resume();
        _teammateAvatarController.PlayRandomCheer();
        _teammateAvatarController.PlayBatting();
    }

    public void OnMinigameComplete()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        // Animating is saved with the resume data, so a restored session does not come back as
        // Gaming after the game has ended.
        state.showdownState = TeamShowdownState.ShowdownState.Animating;
        state.SaveResumeData();
        // A replay happens only when restartMinigame is set and no reentry is pending. isReplay
        // gives the amulet dialog a cancel path that falls back to SetupFromResult.
        if (!state.reentryRequired && state.restartMinigame)
        {
            StartMinigame(isReplay: true);
        }
        else
        {
            SetupFromResult();
        }
    }

    private void SetupFromResult()
    {
        TeamShowdownLogic.PlayBGM(true);
        _uiController.HideAlphaShield();
        _teammateAvatarController.StopBatting();
        _uiController.CanTapStartButton(false, false);
        // Rival data is refreshed first, so remainLife below reflects the game that just finished.
        _rivalAvatarController.UpdateDataOnly();
        ShowdownOpponentData currentRival = null;
        ShowdownNpcOpponentData currentNpcRival = null;
        // Player-rival data takes priority over NPC data. Each branch sends remainLife of 0 or
        // less to the win animation, so a rival at 0 triggers PlayWinRivalAnimation while one at 2
        // gets the hit-point update.
        if (_rivalAvatarController.currentRivalPlayer != null)
        {
            currentRival = _rivalAvatarController.currentRivalPlayer.playerData;
            currentNpcRival = rivalAvatarController.currentRivalPlayer.npcPlayerData;
        }
        if (currentRival != null)
        {
            if (currentRival.remainLife <= 0)
            {
                // This method does not continue to NextGame on the win path.
                PlayWinRivalAnimation();
            }
            else
            {
                StartCoroutine(CoMinigameComplete());
            }
        }
        else if (currentNpcRival != null)
        {
            if (currentNpcRival.remainLife <= 0)
            {
                PlayWinRivalAnimation();
            }
            else
            {
                StartCoroutine(CoMinigameComplete());
            }
        }
        else
        {
            // With no current rival, there is nothing to animate, so the flow moves straight on.
            NextGame();
        }
    }

    public void PlayWinRivalAnimation()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        long beforeExp = state.beforePlayer.showdownPlayerStatus.experiencePoint ?? 0;
        long nowExp = state.player.showdownPlayerStatus.experiencePoint ?? 0;
        // The gain is current minus pre-game experience. For example, 1500 now against 1200 before
        // shows 300.
        int expAmount = (int)(nowExp - beforeExp);
        _playerWinAnimation.gameObject.SetActive(true);
        _playerWinAnimation.Play(expAmount, state.cacheUserExperienceImprovementBonus, null);
    }

    private IEnumerator CoMinigameComplete()
    {
        // Relies on currentRivalPlayer being non-null, which SetupFromResult checked before
        // starting this coroutine.
        ShowdownOpponentData currentRival = _rivalAvatarController.currentRivalPlayer.playerData;
        ShowdownNpcOpponentData currentNpcRival = _rivalAvatarController.currentRivalPlayer.npcPlayerData;
        _uiController.rivalInfoDisplay.UpdateHitPoint(currentRival, currentNpcRival, true);
        // Gives the hit-point animation 0.4 s before the next round begins.
        yield return new WaitForSeconds(0.4f);
        NextGame();
    }

    public void PlayEnjoy()
    {
        _teammateAvatarController.PlayEnjoy();
    }

    public void StopEnjoy()
    {
        _teammateAvatarController.StopEnjoy();
    }

    /// <summary>
    /// With reentryRequired, the new-opponent scene is shown and the current rival team leaves
    /// before the new one enters. Otherwise the old team is hidden at once. Both paths set
    /// Animating and disable the start button.
    /// </summary>
    public void ShowRivalTeam(bool reentryRequired)
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        state.showdownState = TeamShowdownState.ShowdownState.Animating;
        _uiController.CanTapStartButton(false, false);
        if (reentryRequired) {
            StartCoroutine(CoHideCurrentTeamThenShowNextTeam());
        } else {
            HideRivalTeam();
            StartCoroutine(CoShowRivalTeam());
        }
    }

    private IEnumerator CoHideCurrentTeamThenShowNextTeam()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        bool waiting = true;
        TeamShowdownNewOpponentScene.Open(state.phase, delegate() {
            waiting = false;
        });
        // Yields one frame per pass until the opened scene reports completion through its
        // callback.
        while (waiting)
        {
            yield return 0;
        }
        // The clear shield covers only the leave animation and is hidden before CoShowRivalTeam
        // shows its own.
        Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield(null);
        _uiController.rivalInfoDisplay.Hide();
        _uiController.rivalTeamInfoBoard.Hide();
        yield return _rivalAvatarController.Leave();
        Beltelio.Singleton<ShieldManager>.Instance.HideClearShield(null);
        StartCoroutine(CoShowRivalTeam());
    }

    private IEnumerator CoShowRivalTeam()
    {
        TeamShowdownLogic.PlayBGM(false);
        Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield(null);
        TeamShowdownState state = TeamShowdownLogic.GetState();
        state.showdownState = TeamShowdownState.ShowdownState.Animating;
        // Avatar data is updated and the avatars are hidden before Enter, so the entrance starts
        // from an empty stage.
        _rivalAvatarController.UpdateRivalAvatar();
        _rivalAvatarController.Hide();
        yield return new WaitForEndOfFrame();
        yield return _rivalAvatarController.Enter();
        yield return new WaitForSeconds(0.3f);

        // The special school appearance plays only for an NPC team when the minigame is not using
        // an NPC id. It runs for its own length plus 0.8 s.
        if (state.isNpcTeam && !state.miniGame.isUsingNpcId)
        {
            _npcSchoolAppearAnimation.Setup();
            _npcSchoolAppearAnimation.gameObject.SetActive(true);
            yield return _npcSchoolAppearAnimation.Play();
            yield return new WaitForSeconds(0.8f);
            _npcSchoolAppearAnimation.Hide();
        }

        _uiController.rivalTeamInfoBoard.Setup(state.opponentGroupData, state.isNpcTeam);
        _uiController.rivalTeamInfoBoard.Show(true);

        // NPCのチームはランキングボードを表示せず、すぐに次の相手が表示されます。
        if (!state.isNpcTeam) {
            _uiController.ShowTeamRankingBoard();
            yield return new WaitForSeconds(2.0f);
            _uiController.HideTeamRankingBoard();
            yield return new WaitForSeconds(0.3f);
        }

        // NextRival sets the state back to None before the shield is hidden on the next line.
        NextRival();
        Beltelio.Singleton<ShieldManager>.Instance.HideClearShield(null);
    }

    public void HideRivalTeam()
    {
        _uiController.rivalInfoDisplay.Hide();
        _uiController.rivalTeamInfoBoard.Hide();
        _rivalAvatarController.Hide();
    }

    public void NextRival(System.Action onComplete = null)
    {
        Debug.LogWarning("Next Rival");
        TeamShowdownState state = TeamShowdownLogic.GetState();
        // Going back to None and saving makes this the point where the scene counts as idle again,
        // including for a restored session.
        state.showdownState = TeamShowdownState.ShowdownState.None;
        state.SaveResumeData();
        Resume();
        // OnStateUpdated can start Reentry when the fresh state requires it, but the rest of this
        // method still runs.
        OnStateUpdated();
        pollingTimer.Start(state.pollingTimeInterval);
        // Cancelling first prevents a second RepeatCheck schedule from piling up. The check first
        // runs after 1 s and then every 1 s.
        CancelInvoke("RepeatCheck");
        InvokeRepeating("RepeatCheck", 1, 1);

        _rivalAvatarController.NextRival(delegate()
        {
            TeamShowdownRivalAvatar rival = _rivalAvatarController.currentRivalPlayer;
            if (rival != null)
            {
                ShowdownOpponentData data = rival.playerData;
                ShowdownNpcOpponentData npcData = rival.npcPlayerData;
                _uiController.rivalInfoDisplay.Setup(data, npcData, rival.avatarPosition.index, state.isNpcTeam);
                _uiController.rivalInfoDisplay.Show(false);
                bool isTeamwork = state.IsTeamworkTime();
                // The start button is enabled only once a rival is on stage, in the teamwork
                // variant when that time is active.
                _uiController.CanTapStartButton(true, isTeamwork);
                PlayStageAnimation(state.IsTeamworkTime());
            }
            else
            {
                Debug.LogError("_rivalAvatarController.currentRival == null");
                _uiController.rivalInfoDisplay.Hide();
            }

            // onComplete runs whether or not a rival was found, so StartScene's DoStartMinigame
            // would run even on the error path.
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }

    private void OnStateUpdated()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        // A required reentry replaces the whole refresh: no UI update and no timer restart happen
        // here.
        if (state.reentryRequired)
        {
            Reentry(true);
            return;
        }

        pollingTimer.Start(state.pollingTimeInterval);
        _uiController.OnStateUpdated();
        _teammateAvatarController.OnStateUpdated();
        var actions = state.GetPlayableShowdownActions();
        // The team battle points and daily rank are set without animation only when no playable
        // showdown actions remain.
        if (actions.Count == 0)
        {
            SetBattlePoint();
            UpdateTeamDailyRank();
        }
    }

    /// <summary>
    /// SetBattlePoint passes false and UpdateBattlePoint passes true to the same two display
    /// updates.
    /// </summary>
    public void SetBattlePoint()
    {
        _uiController.UpdateDisplayTeamBattlePoint(false);
        _uiController.UpdateDisplayTeamworkPoint(false);
    }

    public void UpdateBattlePoint()
    {
        _uiController.UpdateDisplayTeamBattlePoint(true);
        _uiController.UpdateDisplayTeamworkPoint(true);
    }

    private void UpdateTeamDailyRank()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        if (state.teamShowdownInfo == null)
        {
            return;
        }

        // The rank comes from termInfoAfter. If the info, the term or its ranking is null, the
        // displayed rank is left unchanged.
        TeamShowdownInfo.TermInfo currentTermInfo = state.teamShowdownInfo.termInfoAfter;
        if (currentTermInfo == null || currentTermInfo.teamDailyRanking == null)
        {
            return;
        }

        _uiController.dailyTeamRank = currentTermInfo.teamDailyRanking.rank;
    }

    public void UpdateExpGauge()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        state.showdownState = TeamShowdownState.ShowdownState.Animating;
        int beforeLevel = state.beforePlayer.showdownPlayerStatus.level;
        // At level 100 or more, the gauge animation is skipped and the code goes straight to
        // completion handling.
        if (beforeLevel < 100)
        {
            int level = state.player.showdownPlayerStatus.level;
            long exp = state.player.showdownPlayerStatus.experiencePoint ?? 0;
            // eventId.Value throws InvalidOperationException if the event id has no value.
            UpdateExpGauge(state.eventId.Value, beforeLevel, level, exp);
        }
        else
        {
            OnUpdateExpGaugeComplete();
        }
    }

    public void UpdateExpGauge(int eventId, int fromLevel, int toLevel, long finalExp)
    {
        StartCoroutine(CoUpdateExpGauge(eventId, fromLevel, toLevel, finalExp));
    }

    private IEnumerator CoUpdateExpGauge(int eventId, int fromLevel, int toLevel, long finalExp)
    {
        // Asks for level rows from fromLevel + 1 to toLevel. For example, going from level 3 to
        // level 5 requests the range 4 to 5.
        List<ShowdownLevelData> levelUps = MasterDataManager.GetShowdownLevelDatas(eventId, fromLevel + 1, toLevel, ShowdownOpponentData.Type.Player);
        foreach (ShowdownLevelData levelup in levelUps)
        {
            // For each level gained, the gauge fills to that level's threshold in 0.3 s. The
            // level-up text and that step's incentives then play, and the gauge is rebased at the
            // new level.
            _playerLevelGauge.To(levelup.needExperiencePoint, 0.3f, null, null);
            yield return new WaitForSeconds(0.3f);
            yield return StartCoroutine(CoPlayLevelUp(levelup));
            yield return PlayGetIncentives(levelup.level - 1, levelup.level);
            _playerLevelGauge.SetupLevel(levelup.level, levelup.needExperiencePoint);
        }
        // After the level steps, the gauge animates to the final experience and waits 0.4 s before
        // completion.
        _playerLevelGauge.To(finalExp, 0.3f, null, null);
        yield return new WaitForSeconds(0.4f);
        OnUpdateExpGaugeComplete();
    }

    private IEnumerator CoPlayLevelUp(ShowdownLevelData levelUpData)
    {
        int newLevel = levelUpData.level;
        _playerAvatar.LevelUp(newLevel, null);
        // Teammates play their enjoy animation for exactly as long as the level-up text is shown.
        PlayEnjoy();
        _playerLevelUpAnimation.Setup();
        _playerLevelUpAnimation.gameObject.SetActive(true);
        yield return new WaitForEndOfFrame();
        bool isShowLevelupAnimation = true;
        _playerLevelUpAnimation.Show(newLevel, delegate() {
            isShowLevelupAnimation = false;
        });
        // Waits frame by frame for the text's completion callback before stopping the enjoy
        // animation.
        while (isShowLevelupAnimation)
        {
            yield return 0;
        }
        StopEnjoy();
    }

    public Coroutine PlayGetIncentives(int oldLevel, int newLevel)
    {
        // Returns the Coroutine so CoUpdateExpGauge can yield until the incentive display
        // finishes.
        return StartCoroutine(CoPlayGetIncentives(oldLevel, newLevel));
    }

    private IEnumerator CoPlayGetIncentives(int oldLevel, int newLevel)
    {
        _getIncentiveAnimation.Setup(oldLevel, newLevel);
        bool isShowIncentive = true;
        _getIncentiveAnimation.Show(delegate() {
            isShowIncentive = false;
        });
        while (isShowIncentive)
        {
            yield return 0;
        }
    }

    private void OnUpdateExpGaugeComplete()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        long exp = state.player.showdownPlayerStatus.experiencePoint ?? 0;
        // Snaps the gauge to the final level and experience, whether or not the animation ran.
        _playerLevelGauge.SetupLevel(state.player.showdownPlayerStatus.level, exp);
        // When every rival is beaten, the win-all animation plays first, then the daily rank is
        // refreshed and NextGame runs.
        if (state.userShowdown != null && state.userShowdown.IsWinAllRivals())
        {
            PlayWinAllRivalAnimation(delegate() {
                UpdateTeamDailyRank();
                NextGame();
            });
        }
        else
        {
            NextGame();
        }
    }

    private void PlayWinAllRivalAnimation(CompleteDelegate onComplete = null)
    {

        _winAllRivalAnimation.Setup();
        _winAllRivalAnimation.gameObject.SetActive(true);

        TeamShowdownState state = TeamShowdownLogic.GetState();
        // The bonus is 0 when there is no opponent group. Otherwise it depends on whether the time
        // attack was cleared.
        long bonus = state.userShowdown.showdownOpponentGroup != null ?
                     state.userShowdown.showdownOpponentGroup.GetWinBpBonus(state.isClearTimeAttack)
                     : 0;
        _winAllRivalAnimation.Show(
            state.isClearTimeAttack,
            bonus,
            delegate() {
                // Battle points are redrawn with animation before the caller's continuation runs.
                UpdateBattlePoint();
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        );
    }

    private void NextGame()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        // Clears the cached cheer and experience-improvement values before the next round.
        state.cacheTeamEventCheer = null;
        state.cacheUserExperienceImprovement = null;
        bool isWinAllRivals = state.userShowdown != null && state.userShowdown.IsWinAllRivals();
        // Reentry wins over NextRival. Reentry required without a full win calls Reentry(true) and
        // shows the new-opponent scene. Any full win calls Reentry(false), with or without reentry
        // required. Neither case moves to the next rival.
        if (state.reentryRequired || isWinAllRivals)
        {
            bool reentryRequired = (state.reentryRequired && !isWinAllRivals);
            Reentry(reentryRequired);
        }
        else
        {
            NextRival();
        }
    }

    private void Reentry(bool reentryRequired)
    {
        // Re-enters through the logic layer. Success shows the rival team, and failure goes
        // through HandleError.
        TeamShowdownLogic.Enter(() => ShowRivalTeam(reentryRequired), meta => HandleError(meta));
    }

    public void ShowTeamRankingBoard()
    {
        _uiController.ShowTeamRankingBoard();
    }

    public void HideTeamRankingBoard()
    {
        _uiController.HideTeamRankingBoard();
    }

    private void HandleError(Metadata meta)
    {
        // The system message manager handles the error only when the showdown-specific check
        // returns false.
        if (!CheckError(meta)) {
            Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(meta);
        }
    }

    public bool CheckError(Metadata meta)
    {
        return TeamShowdownLogic.CheckError(meta);
    }

    /// <summary>
    /// Wired by name to the start button in Awake.
    /// </summary>
    private void OnStartButtonClick()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        // Taps are ignored unless the scene is idle, which also blocks double taps once
        // CallPrepareStart sets Animating.
        if (state.showdownState != TeamShowdownState.ShowdownState.None)
        {
            return;
        }
        if (MyUserData.Instance.physical < state.needPhysical)
        {
            if (onRecoveryPhysical != null)
            {
                onRecoveryPhysical();
            }
            return;
        }

        // The explanation board is shown before the first game of an event; after that the game
        // starts directly.
        PlayExplanationBoard(() => 
        {
            StartMinigame(isReplay: false);
        });
    }

    private void StartMinigame(bool isReplay = false)
    {
        bool isAmuletEnabled = uiController.IsAmuletEnabled();
        TeamShowdownState state = TeamShowdownLogic.GetState();
        int amuletAmount = state.GetChanceAmuletAmount();
        // The dialog appears only when the amulet option is on and none are owned. Continue
        // switches the amulet and proceeds. Cancel does nothing on a first start, but on a replay
        // it clears restartMinigame and shows the result.
        if (isAmuletEnabled && amuletAmount == 0)
        {
            System.Action onCancelCallback = null;
            if (isReplay)
            {
                onCancelCallback = () =>
                {
                    state.restartMinigame = false;
                    SetupFromResult();
                };
            }
            OpenAmuletNotEnoughWindow(() =>
            {
                uiController.SwitchAmulet();
                CallPrepareStart();
            }, onCancelCallback);
        }
        else
        {
            CallPrepareStart();
        }
    }

    private void CallPrepareStart()
    {
        // Disables the button and sets Animating before the server request, so no second start can
        // begin while it is pending.
        _uiController.CanTapStartButton(false, false);
        TeamShowdownState state = TeamShowdownLogic.GetState();
        state.showdownState = TeamShowdownState.ShowdownState.Animating;
        TeamShowdownLogic.PrepareStart(DoStartMinigame, HandleError);
    }

    private void DoStartMinigame()
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        state.showdownState = TeamShowdownState.ShowdownState.Gaming;
        // Records the rival's position and saves Gaming, so StartScene can resume the game. This
        // needs a current rival.
        state.teamShowdownInfo.rivalPosition = rivalAvatarController.currentRivalPlayer.avatarPosition.index;
        state.SaveResumeData();
        SkipAndPause();
        _uiController.UpdatePhysical();
        // The alpha shield is shown only when this is not a restarted game. SetupFromResult hides
        // it later.
        if (!state.restartMinigame)
        {
            _uiController.ShowAlphaShield();
        }
        TeamShowdownLogic.StartMinigame();
    }

    private void SkipAndPause()
    {
        _uiController.Pause();
        _playerAvatar.StopRandomBatting();
        _playerAvatar.Pause();
        _teammateAvatarController.StopBatting();
        _teammateAvatarController.SkipThenPause();
        if (_rivalAvatarController.currentRivalPlayer != null)
        {
            _rivalAvatarController.currentRivalPlayer.StopRandomPitching();
        }
        _rivalAvatarController.StopCheer();
        _rivalAvatarController.Pause();
        // Polling and RepeatCheck stop for the whole game. NextRival starts both again.
        pollingTimer.Stop();
        CancelInvoke("RepeatCheck");
    }

    private void Resume()
    {
        _uiController.Resume();
        _playerAvatar.Resume();
        _teammateAvatarController.Resume();
        _rivalAvatarController.Resume();
    }

    private void PlayExplanationBoard(ExplanationBoardScene.CompleteDelegate onComplete)
    {
        TeamShowdownState state = TeamShowdownLogic.GetState();
        // Whether the explanation was read is tracked per event id and explanation type.
        int eventId = state.eventId.Value;
        TutorialManager.Explanation expType = TutorialManager.Explanation.Showdown;
        if (Beltelio.Singleton<TutorialManager>.Instance.HasReadExplanation(eventId, expType))
        {
            if (onComplete != null)
            {
                onComplete();
            }
        }
        else
        {
            ExplanationBoardScene.SceneParam param = new ExplanationBoardScene.SceneParam(expType, onComplete, 0.1f);
            ExplanationBoardScene.Open(param);
            // Marked as read as soon as the board opens, so onComplete runs only from the board's
            // own completion callback.
            Beltelio.Singleton<TutorialManager>.Instance.ReadExplanation(eventId, expType);
        }
    }

    public void OpenAmuletNotEnoughWindow(System.Action onContinueCallback, System.Action onCancelCallback = null)
    {
        string title = Localization.instance.Get("amulet_not_enough_title");
        string message = Localization.instance.Get("amulet_not_enough_message");

        // Back runs the cancel callback and Continue runs the continue callback. Either callback
        // may be null, and the button then does nothing extra.
        Button.ButtonParams cancelBtn = new Button.ButtonParams(Button.CommonButtonSpriteName.Back, () =>
        {
            if (onCancelCallback != null)
            {
                onCancelCallback();
            }
        });

        Button.ButtonParams continueBtn = new Button.ButtonParams(Button.CommonButtonSpriteName.Continue, () =>
        {
            if (onContinueCallback != null)
            {
                onContinueCallback();
            }
        });

        DialogWindow.Open(title, message, cancelBtn, continueBtn);
    }
}
