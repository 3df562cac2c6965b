/*
 * Runs one mini-game session inside the practice flow. Setup reads the shared mini-game state for
 * bonuses, action counts and screen layout, and Play opens the cut-in and shows the start talk.
 * From then on, each tap on the screen rectangle is routed by _clickTypeRect to the handler for
 * the current phase. Actions loop through ActionAnimation, Result, CalcResult and CoResult, which
 * store each action's score and then animate its bonuses, until the stored action count reaches
 * the amount and ActionComplete hands control to the caller. A later End plays a win or normal
 * ending, Finish shows the result, and CoComplete closes the cut-in and calls onComplete, with a
 * restart flag set in the state when one was chosen.
 */
using UnityEngine;
using System;
using System.Collections;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using DG.Tweening;
using Beltelio;
using static Obtero.Const;

public class MiniGameController : Beltelio.Scene.BaseScript
{
    /// <summary>
    /// Phase that decides what a tap on the shared tap rectangle does. OnClickRect switches on it;
    /// None has no case, so a tap in that phase only disables the rectangle.
    /// </summary>
    public enum ClickStatus
    {
        Start,
        StartSkip,
        EndSkip,
        Action,
        Finish,
        ResultSkip,
        FinishComplete,
        None,
    }

    [SerializeField]
    protected MiniGameAnimationController _animationController;
    [SerializeField]
    private MiniGameUIController _uiController;
    [SerializeField]
    protected MiniGameCounter _counter;
    /// <summary>
    /// Current tap phase. It is set before the tap rectangle is enabled, so the tap that follows
    /// lands on the intended handler.
    /// </summary>
    protected ClickStatus _clickTypeRect = ClickStatus.None;
    private MiniGameCameraController _cameraController;
    /// <summary>
    /// Copied from the state's amulet flag in Setup. Together with the action counts, it drives
    /// isChanceTimeRun.
    /// </summary>
    private bool _isChanceTimeEnabled;

    /// <summary>
    /// Local action counter. ActionAnimation raises it before the state's stored count is raised,
    /// which is how CalcResult recognises an action it has not yet recorded.
    /// </summary>
    protected int _actionCount;
    /// <summary>
    /// Total actions for this session, read once in Setup from the state.
    /// </summary>
    protected int _actionAmount;
    protected MiniGameScene.SceneParam _param;
    protected PracticeController _practiceController;

    /// <summary>
    /// Talk shown at the start. For Corps games it is used only against a boss, and a null value
    /// turns the talk off there.
    /// </summary>
    public Obtero.Models.Data.StorySerifLargeData startStoryData;
    /// <summary>
    /// Talk shown on the result screen. In Corps games the result talk needs a boss enemy after the
    /// action and a non-null value here.
    /// </summary>
    public Obtero.Models.Data.StorySerifLargeData endStoryData;

    protected MiniGameScene.Screen _screenType;
    /// <summary>
    /// Cheer multiplier from the state; it multiplies the raw damage in both CalcResult and
    /// CoResult.
    /// </summary>
    protected float _cardBonus = 0f;
    /// <summary>
    /// Multiplier from an active fierce-fighting team cheer. Setup uses 1 when no cheer is active,
    /// so the damage formula is unchanged.
    /// </summary>
    protected float _fierceFightingBonus = 0f;

    OnSetupComplete _onSetupComplete;
    OnShowComplete _onShowComplete;
    protected OnCompleteDelegate _onComplete;

    /// <summary>
    /// CalcResult writes these per-action bonuses and CoResult reads them afterwards while
    /// animating. The teamwork and charge-point values are set again in CoResult from the same
    /// sources.
    /// </summary>
    float _itemBonus = 0;
    float _comboBonus = 0;
    int _teamworkBonus = 0;
    int _chargePointBonus = 0;
    /// <summary>
    /// Extra damage for taking an out in a pitching duel; CoResult plays the out animation only
    /// when it is above zero.
    /// </summary>
    long _outBonus = 0;


    public MiniGameUIController uiController
    {
        get
        {
            return _uiController;
        }
    }
    public CutinController cutinController { get; set; }


    public virtual MiniGameCameraController cameraController
    {
        get
        {
            return _cameraController;
        }
        set
        {
            _cameraController = value;
        }
    }

    protected bool isChanceTimeRun
    {
        get
        {
            // True once the local count has reached the amount and the amulet is enabled. Because
            // ActionAnimation increments first, the last action already counts: with an amount of
            // 5, the fifth action sees 5 >= 5.
            return (_actionCount >= _actionAmount) && _isChanceTimeEnabled;
        }
    }

    public UIAtlas avatarFaceAtlas
    {
        get;
        set;
    }

    public bool isPausing
    {
        get;
        set;
    }

    public delegate void OnCompleteDelegate();

    public delegate void OnSetupComplete();

    /// <summary>A base-typed field as the scene file pointed it: the game's own T under the parent, made from its prefab, where the field holds another type.</summary>
    public static T Own<T>(Component current, Transform parent) where T : Component
    {
        // Loads the prefab by the type's plain name from a Resources folder, so a prefab with that
        // exact name and a T component must exist. When current is null or of another type, the
        // old component is left in place and a new instance is parented under parent.
        return current as T ?? Instantiate(Resources.Load<T>(typeof(T).Name), parent);
    }

    /// <summary>The game's own animation and UI controllers, as the scene file pointed them.</summary>
    protected void PointControllers<TAnimation, TUI>() where TAnimation : MiniGameAnimationController where TUI : MiniGameUIController
    {
        // Calling this before Setup means Setup wires these replacement controllers instead of the
        // scene's originals.
        _animationController = Own<TAnimation>(_animationController, transform);
        _uiController = Own<TUI>(_uiController, transform);
    }

    public virtual void Setup(MiniGameScene.SceneParam param, OnSetupComplete onSetupComplete)
    {
        // Setup starts unpaused and clears per-session fields, because the same controller can be
        // set up again for a restart.
        isPausing = false;
        MiniGameState state = MiniGameHelper.GetMiniGameState();
        _param = param;

        _cardBonus = state.eventCheerBonus;
        // The false argument is passed through unchanged to the state lookup. A null result means
        // no fierce-fighting cheer applies, which is handled below.
        TeamEventCheerDetailData fierceFightingDetailData = state.GetEnableTeamEventCheer(TeamEventCheerLargeData.Type.TeamEventFierceFighting, false);
        if (fierceFightingDetailData != null)
        {
            _fierceFightingBonus = fierceFightingDetailData.ratio;
        }
        else
        {
            _fierceFightingBonus = 1f;
        }

        _onSetupComplete = onSetupComplete;
        // Both completion delegates come from the scene parameters. onComplete is held here so
        // CoComplete can still call it after _param has been used elsewhere.
        _onComplete = param.onComplete;
        _practiceController = param.controller;
        _clickTypeRect = ClickStatus.None;
        _isChanceTimeEnabled = state.IsAmuletEnabled;

        // The animation controller reports back through SetupComplete, so the caller's
        // onSetupComplete fires when that controller finishes its own setup, not when this method
        // returns.
        _animationController.Setup(uiController, this, SetupComplete);
        uiController.Setup(_param, OnClickRect, OnClickButton);
        _animationController.Reset();

        CutinController.CutinParam cutinParam = new CutinController.CutinParam();
        // Knock games use the full-screen layout regardless of their event type; all other games
        // map their event mini-game type to a screen type.
        if (state.miniGame.miniGameType == MinigameType.Knock)
        {
            _screenType = MiniGameScene.Screen.Full;
        }
        else
        {
            _screenType = Obtero.Const.GetScreenType(state.miniGame.eventMinigameType);
        }
        switch (_screenType)
        {
            case MiniGameScene.Screen.Wide:
                // Wide screens use equal open and closed extents and zero open and close times.
                // Full and default layouts start closed at zero and open over 0.3 seconds.
                cutinParam.closeTop = 568;
                cutinParam.closeBottom = -568;
                cutinParam.openTop = 568;
                cutinParam.openBottom = -568;
                cutinParam.closeFrameLength = 568;
                cutinParam.openFrameLength = 568;
                cutinParam.openTime = 0.0f;
                cutinParam.closeTime = 0.0f;
                break;

            case MiniGameScene.Screen.Full:
                cutinParam.closeTop = 0f;
                cutinParam.closeBottom = 0f;
                cutinParam.openTop = 628;
                cutinParam.openBottom = -628;
                cutinParam.closeFrameLength = 0f;
                cutinParam.openFrameLength = 700f;
                cutinParam.openTime = 0.3f;
                cutinParam.closeTime = 0.3f;
                break;

            default:
                cutinParam.closeTop = 0f;
                cutinParam.closeBottom = 0f;
                cutinParam.openTop = 250;
                cutinParam.openBottom = -210;
                cutinParam.closeFrameLength = 0f;
                // The default layout's opening frame length depends on whether the device reports
                // a safe area.
                cutinParam.openFrameLength = CameraManager.hasSafeArea ? 230 : 250;
                cutinParam.openTime = 0.3f;
                cutinParam.closeTime = 0.3f;
                break;
        }
        cutinController.Setup(cutinParam);

        // Counts come from the state, so a resumed session continues from the stored action count
        // rather than from zero.
        _actionCount = state.miniGame.actionCount;
        _actionAmount = state.miniGame.actionAmount;
        if (_counter != null)
        {
            if (state.miniGame.miniGameType == MinigameType.PitchingDuel || state.miniGame.miniGameType == MinigameType.Pitching || state.miniGame.miniGameType == MinigameType.SnowBallFight || state.miniGame.miniGameType == MinigameType.PitchingDuelLeft)
            {
                // Pitching-style games show one fewer remaining action, and the count is clamped
                // at zero. With amount 5 and count 0 the counter shows 4 of 4; with count 5 it
                // would be -1, so 0 is shown. Other games show amount minus count of amount, e.g.
                // 5 of 5.
                _counter.max = _actionAmount - 1;
                int count = _actionAmount - _actionCount - 1;
                _counter.count = (count < 0) ? 0 : count;
            }
            else
            {
                _counter.max = _actionAmount;
                _counter.count = _actionAmount - _actionCount;
            }
        }

        bool isBoss = false;
        if (state.miniGame.IsCorps())
        {
            CorpsInfo corpsInfo = (CorpsInfo)state.miniGame;
            // The boss frame is shown only for Corps games whose raid enemy exists and reports
            // itself as a boss.
            isBoss = corpsInfo.teamCorpsRaidEnemy != null && corpsInfo.teamCorpsRaidEnemy.IsBoss();
        }
        uiController.common.SetBossFrame(isBoss);

        // Clears any restart request left from the previous session, so a new restart has to be
        // chosen again through DoComplete.
        state.restartMinigame = false;
    }

    protected void SetupComplete()
    {
        // Guards against a null callback, since Setup stores whatever the caller passes.
        if (_onSetupComplete != null)
        {
            _onSetupComplete();
        }
    }

    public void ActiveCamera(bool isActive)
    {
        // Toggles both the animation and UI cameras. Dialogs opened over the game turn them off,
        // and callbacks turn them back on.
        cameraController.animationCamera.gameObject.SetActive(isActive);
        cameraController.uiCamera.gameObject.SetActive(isActive);
    }

    public delegate void OnShowComplete();
    public virtual void Play()
    {
        // Duel games move the talk character before play starts; see
        // SetTalkCharacterPositionForMiniGamePlay.
        SetTalkCharacterPositionForMiniGamePlay();

        uiController.common.HideTapText();
        // The tap rectangle stays disabled until the opening cut-in and talk are ready, so early
        // taps cannot skip ahead.
        uiController.common.DisableTapRect();
        ActiveCamera(true);
        StartCoroutine(CoPlay());
    }

    IEnumerator CoPlay()
    {
        // Waits one frame before reading the state and opening the cut-in.
        yield return null;
        MiniGameState state = MiniGameHelper.GetMiniGameState();
        bool isTalk = true;
        // Non-Corps games keep the default and show the talk. Corps games show it only for a boss
        // enemy that has start talk data.
        if (state.miniGame.IsCorps())
        {
            CorpsInfo corpsInfo = (CorpsInfo)state.miniGame;
            if (corpsInfo.teamCorpsRaidEnemy != null
                && corpsInfo.teamCorpsRaidEnemy.IsBoss()
                && startStoryData != null
            )
            {
                isTalk = true;
            }
            else
            {
                isTalk = false;
            }
        }

        bool isTeamShowdown = state.miniGame.IsTeamShowdown();
        // For team showdowns this flag is raised before Open, so the wait loop at the end of this
        // coroutine blocks until the showdown start scene closes.
        bool isStartPlaying = false;
        if (isTeamShowdown)
        {
            isStartPlaying = true;
        }

        // The two Batting types share their own BGM; every other type plays the battle BGM.
        switch (state.miniGame.miniGameType)
        {
            case MinigameType.BattingKunio:
            case MinigameType.BattingRiki:
                SoundManager.Instance.PlayBGM(BgmId.KunioCollabo);
                break;
            default:
                SoundManager.Instance.PlayBGM(BgmId.MiniGameBattle);
                break;
        }
        // The callback runs after the cut-in has opened and after the scene's onShowComplete.
        // Which branch runs depends on whether actions remain and on the game type.
        Open(delegate
        {
            // show talk
            if (_actionCount < _actionAmount)
            {
                // Knock games always show the start talk with a tap prompt, without the shield
                // used by the general talk branch.
                if (state.miniGame.miniGameType == MinigameType.Knock)
                {
                    _clickTypeRect = ClickStatus.Start;
                    uiController.talk.ShowCharacter(startStoryData, true, delegate ()
                    {
                        uiController.talk.SpeakCharacter(startStoryData);
                        uiController.common.EnableTapRect();
                        uiController.common.ShowTapText(MiniGameTap.TapText.Start);
                    });
                    uiController.ShowStartUI();
                }
                else if (!isTeamShowdown && isTalk)
                {
                    _clickTypeRect = ClickStatus.Start;
                    // A clear shield blocks input while the character appears, and the talk
                    // callback removes it once the tap prompt is enabled.
                    ShieldManager.Instance.DisplayClearShield();
                    uiController.talk.ShowCharacter(startStoryData, true, delegate ()
                    {
                        uiController.talk.SpeakCharacter(startStoryData);
                        uiController.common.EnableTapRect();
                        uiController.common.ShowTapText(MiniGameTap.TapText.Start);
                        ShieldManager.Instance.HideClearShield();

                    });
                    uiController.ShowStartUI();
                    uiController.common.ShowShield();
                }
                else if (isTeamShowdown)
                {
                    isStartPlaying = true;
                    TeamShowdownState teamShowdownState = ShowdownServiceGenerated.New().GetState();
                    var myAvatarAnimationData = Obtero.Models.Data.PlayerAvatarAnimationData.Create(teamShowdownState.player, Obtero.Models.Data.PlayerAvatarAnimationData.CostumeType.Normal);
                    // Team showdowns skip the talk and open a dedicated start scene with both
                    // sides' avatars. Its close callback clears isStartPlaying and releases the
                    // wait below.
                    TeamShowdownMiniGameStartScene.Open(myAvatarAnimationData, teamShowdownState.teamShowdownInfo.rivalAnimationData, teamShowdownState.teamShowdownInfo.npcIdRivalAnimationData,
                      teamShowdownState.teamShowdownInfo.rivalName, teamShowdownState.teamShowdownInfo.rivalPosition,
                          () =>
                          {
                              isStartPlaying = false;
                          });

                }
                else
                {
                    // Games without a talk go straight to the start UI and tap prompt.
                    _clickTypeRect = ClickStatus.Start;
                    uiController.ShowStartUI();
                    uiController.common.EnableTapRect();
                    uiController.common.ShowTapText(MiniGameTap.TapText.Start);
                }
            }
            else
            {
                // No actions remain, as when the stored count already equals the amount on resume.
                // The phase is set to Finish and ActionComplete is reported at once.
                _clickTypeRect = ClickStatus.Finish;
                ActionComplete();
            }
        });
        if (isTeamShowdown)
        {
            // Polls each frame until the showdown start scene closes. The game then starts
            // directly, with no start tap.
            while (isStartPlaying)
            {
                yield return null;
            }
            StartCoroutine(CoStart());
            _clickTypeRect = ClickStatus.None;
        }
    }

    public void Open(OnShowComplete onComplete = null)
    {
        // The wide or full cut-in is opened on the UI side first; the cut-in controller then
        // performs the opening configured in Setup.
        if (_screenType == MiniGameScene.Screen.Wide)
        {
            uiController.common.OpenWideCutin();
        }
        if (_screenType == MiniGameScene.Screen.Full)
        {
            uiController.common.OpenFullCutinFadeIn();
        }
        // Runs the scene-level onShowComplete first and then the local callback, both only when
        // not null.
        cutinController.Open(delegate
        {
            if (_param.onShowComplete != null)
            {
                _param.onShowComplete();
            }
            if (onComplete != null)
            {
                onComplete();
            }
        });

        PracticeState state = PracticeServiceGenerated.New().GetState();
        // Without a practice controller, the practice UI is left untouched. Knock hides the whole
        // practice UI, while other games hide only the footer.
        if (_practiceController != null)
        {
            if (state.miniGame.miniGameType != MinigameType.Knock)
            {
                _practiceController.HideFooterUI();
            }
            else
            {
                _practiceController.HideUI();
            }
            _practiceController.HideSubHeader();
            _practiceController.ShowShield(10);
        }
    }

    protected void OnClickRect()
    {
        // Disabling first means one tap triggers exactly one handler. Handlers that expect another
        // tap re-enable the rectangle themselves.
        uiController.common.DisableTapRect();

        switch (_clickTypeRect)
        {
            case ClickStatus.Start:
                OnClickStart();
                break;
            case ClickStatus.StartSkip:
                OnClickStartSkip();
                break;
            case ClickStatus.EndSkip:
                OnClickEndSkip();
                break;
            case ClickStatus.Action:
                OnClickAction();
                break;
            case ClickStatus.Finish:
                OnClickFinish();
                break;
            case ClickStatus.ResultSkip:
                OnClickResultSkip();
                break;
            case ClickStatus.FinishComplete:
                OnClickFinishComplete();
                break;
        }
    }

    protected virtual void OnClickStart()
    {
        // Stops any coroutine still running on this component before the start sequence begins, so
        // only the new CoStart runs.
        StopAllCoroutines();
        uiController.talk.HideCharacter();
        uiController.common.HideTapText();
        uiController.common.HideShield();
        uiController.HideStartUI();
        StartCoroutine(CoStart());
        _clickTypeRect = ClickStatus.None;
    }

    protected virtual void OnClickStartSkip()
    {
        // Both skip phases call the same UI skip routine, which ends the start or end presentation
        // that the waiting coroutine is yielding on.
        uiController.common.StartEndSkip();
    }

    protected virtual void OnClickEndSkip()
    {
        uiController.common.StartEndSkip();
    }

    /// <summary>
    /// Empty here; subclasses that use the Action phase override it.
    /// </summary>
    protected virtual void OnClickAction()
    {

    }

    protected virtual void OnClickFinish()
    {
        // Used when the session was already finished on entry. The phase moves to ResultSkip, the
        // talk and result are completed, and further taps go to OnClickResultSkip.
        _clickTypeRect = ClickStatus.ResultSkip;
        uiController.talk.CompleteShowCharacter();
        uiController.common.CompleteResult();
        uiController.common.EnableTapRect();
    }

    protected virtual void OnClickResultSkip()
    {
        // Completes the result display and keeps the rectangle enabled, so repeated taps during
        // the result keep skipping.
        uiController.common.CompleteResult();
        uiController.common.EnableTapRect();
    }

    protected virtual void OnClickFinishComplete()
    {
        // Stops running coroutines, including CoFinish if it is waiting out its timer, so
        // completion cannot start twice.
        StopAllCoroutines();
        StartCoroutine(CoComplete());
    }

    /// <summary>
    /// Empty here; subclasses override it to handle the UI button passed to the UI controller in
    /// Setup.
    /// </summary>
    protected virtual void OnClickButton()
    {

    }

    protected virtual IEnumerator CoStart()
    {
        // Short delay before the wide cut-in closes and the start presentation plays.
        yield return new WaitForSeconds(0.3f);

        if (_screenType == MiniGameScene.Screen.Wide)
        {
            uiController.common.CloseWideCutin();
        }

        MiniGameState state = MiniGameHelper.GetMiniGameState();

        if (!state.miniGame.IsTeamShowdown())
        {
            // The tap rectangle is enabled during PlayStart so a tap can skip it. That tap
            // disables the rectangle through OnClickRect, so it is enabled again before
            // HideStartEnd.
            _clickTypeRect = ClickStatus.StartSkip;
            uiController.common.EnableTapRect();
            yield return uiController.PlayStart();
            uiController.common.EnableTapRect();

            yield return uiController.HideStartEnd();
        }
        else
        {
            // Team showdowns skip the start presentation and apply the stored batting mode
            // instead.
            uiController.common.SwitchBattingMode(state.miniGame.battingMode);
            uiController.common.EnableTapRect();
        }
        // No tap phase is active during play, so taps on the rectangle do nothing until a later
        // phase is set.
        _clickTypeRect = ClickStatus.None;

        yield return new WaitForSeconds(0.1f);
        uiController.ShowPlayUI();
        yield return new WaitForSeconds(0.1f);

        // Play buttons appear after the play UI. The batting-mode switch is shown only in team
        // showdowns and the tap-point button only in Corps games.
        uiController.common.ShowTapButton();
        uiController.common.ShowUserEventCheer();
        if (state.miniGame.IsTeamShowdown())
        {
            uiController.common.ShowBattingModeSwitchButton();
        }
        if (state.miniGame.IsCorps())
        {
            uiController.common.ShowTapPointUseButton();
        }

        // The bonus balloon adds 0.3 seconds of waiting only when the state asks for it.
        if (state.IsToShowBonusBalloon())
        {
            yield return new WaitForSeconds(0.1f);
            uiController.common.ShowBonusBalloon();
            yield return new WaitForSeconds(0.2f);
        }

        yield return new WaitForSeconds(0.2f);

        // The first action starts once the play UI is in place.
        ActionAnimation();
    }

    protected virtual void ActionAnimation()
    {
        // Raises the local count so that CalcResult sees the action as new. Subclasses override
        // this to play the action itself.
        _actionCount++;
    }

    protected virtual void Result(MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType, int damage, bool isChargePointUse)
    {
        // Stops earlier coroutines before CoResult, so only one result sequence runs at a time.
        _animationController.ResetResultType();
        StopAllCoroutines();
        StartCoroutine(CoResult(resultType, actionResultType, damage, isChargePointUse));
    }
    protected virtual void CalcResult(MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType, int damage, bool isChargePointUse)
    {
        MiniGameState state = MiniGameHelper.GetMiniGameState();
        // Skips an action already stored in the state, for example when the local count has not
        // moved past the stored one. The bonus fields then keep their earlier values.
        if (_actionCount <= state.miniGame.actionCount)
        {
            return;
        }

        // Bonuses start at neutral values for this action and are raised below when their
        // conditions hold.
        _itemBonus = state.miniGame.itemRatio;
        _comboBonus = 1.0f;
        _teamworkBonus = 0;
        _chargePointBonus = 0;
        _outBonus = 0;

        switch (resultType)
        {
            case MiniGameCutin.ResultType.Excellent:
                {
                    uiController.common.ShowThunder();
                    break;
                }
        }
        if (state.miniGame.IsTeamShowdown())
        {
            TeamShowdownState showdownState = ShowdownServiceGenerated.New().GetState();
            // The teamwork bonus is a flat addition that applies only while the showdown combo
            // ratio is above 1.
            if (showdownState.comboRatio > 1.0f)
            {
                _teamworkBonus = showdownState.comboBonus;
            }
        }
        if (isChargePointUse)
        {
            _chargePointBonus = state.miniGame.GetChargePointBonus();
        }
        // Team multi-raid uses the raid's combo ratio as the final multiplier; elsewhere it stays
        // 1.
        if (state.miniGame.eventMinigameType == EventMinigameType.TeamMultiRaid)
        {
            RaidTeamState teamRaidState = RaidTeamServiceGenerated.New().GetState();
            _comboBonus = teamRaidState.comboRatio;
        }

        // Out bonuses apply only to pitching duels. The info source depends on the event type, and
        // the DuelLogic check decides whether its bonusDamage counts.
        if (state.miniGame.miniGameType == MinigameType.PitchingDuel || state.miniGame.miniGameType == MinigameType.PitchingDuelLeft)
        {
            MiniGamePitchingInfoEntity pitchingInfo = null;
            // プレイヤー側の場合のみダメージ＋
            switch (state.miniGame.eventType)
            {
                case Obtero.Const.EventType.Duel:
                    //個別バトルでOUTをとった場合
                    DuelState duelState = DuelLogic.GetState();
                    pitchingInfo = duelState.duelInfo;
                    break;

                case Obtero.Const.EventType.Raid:
                    //レイドイベントでOUTをとった場合
                    pitchingInfo = state.miniGame as PracticeRaidInfo;
                    break;

                case Obtero.Const.EventType.TeamBattle:
                    //多人数イベントでOUTを取った場合
                    pitchingInfo = state.miniGame as PracticeTeamBattleInfo;
                    break;

                default:
                    break;
            }
            if (pitchingInfo != null && DuelLogic.IsApplyBonusDamage(pitchingInfo))
            {
                _outBonus = pitchingInfo.bonusDamage;
            }
        }
        // Multipliers are applied first, flat bonuses are added, then the sum is rounded up, and
        // the combo multiplier is applied with another round-up. Example: 100 raw, cheer 1.2, item
        // 1, fierce 1, no flat bonuses gives 120; a combo of 1.5 gives 180.
        damage = Mathf.CeilToInt(damage * _cardBonus * _itemBonus * _fierceFightingBonus + _teamworkBonus + _chargePointBonus + _outBonus);
        damage = Mathf.CeilToInt(damage * _comboBonus);

        // Raising the stored count brings it level with the local count. The guard above then
        // blocks a second recording, and the score is saved for resuming.
        state.miniGame.actionCount++;
        state.miniGame.actionPoint += damage;
        state.SaveResumeData();
    }
    protected virtual IEnumerator CoResult(MiniGameCutin.ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType, int damage, bool isChargePointUse)
    {
        // The score is stored before any animation runs. damage is an int passed by value, so the
        // raw value is still used for display below.
        CalcResult(resultType, actionResultType, damage, isChargePointUse);
        MiniGameState state = MiniGameHelper.GetMiniGameState();

        // Waits for the action animation to finish before showing the result cut-in.
        while (_animationController.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        if (state.miniGame.IsPrecisionMode())
        {
            uiController.common.ShowScoreHardModeIcon();
        }

        int additionalBonus = 0;
        // The event-specific bonus is shown separately. It is scaled by the precision-mode factor
        // for the hit grade and, during chance time, by the amulet factor, then truncated to an
        // int.
        if (state.HasEventUniqueAdditionalBonus())
        {
            additionalBonus = state.GetEventUniqueAdditionalBonusValue();
            // イベント固有加算ボーナスを計算で調整、必要なら乗算ボーナスをかける
            {
                float multipleBonus = 1.0f;
                if (state.miniGame.IsPrecisionMode())
                {
                    // The precision-mode count is raised only when an event-specific bonus exists
                    // and precision mode is on.
                    state.miniGame.PrecisionModeCount++;
                    switch (resultType)
                    {
                        case MiniGameCutin.ResultType.Excellent:
                            multipleBonus = state.miniGame.battingModeBonusForExcellent;
                            break;

                        case MiniGameCutin.ResultType.Good:
                            multipleBonus = state.miniGame.battingModeBonusForGood;
                            break;

                        default:
                            multipleBonus = state.miniGame.battingModeBonusForMiss;
                            break;
                    }
                }
                if (isChanceTimeRun)
                {
                    additionalBonus = (int)(additionalBonus * multipleBonus * state.GetChanceAmuletBonus());
                }
                else
                {
                    additionalBonus = (int)(additionalBonus * multipleBonus);
                }
            }
        }
        // The cut-in shows the base part and the event bonus separately. Their sum is the raw
        // damage, and the multiplier shown is cheer times item times fierce.
        uiController.common.ShowCutin(resultType, actionResultType, damage - additionalBonus, additionalBonus, _cardBonus * _itemBonus * _fierceFightingBonus, isChargePointUse);

        if (additionalBonus > 0)
        {
            yield return uiController.common.ShowAdditionalBonusCutin();
        }

        yield return new WaitForSeconds(0.05f);

        // The teamwork and charge-point values are read again here so the UI can be set up with
        // them before the score animation.
        if (state.miniGame.IsTeamShowdown())
        {
            TeamShowdownState showdownState = ShowdownServiceGenerated.New().GetState();
            if (showdownState.comboRatio > 1.0f)
            {
                _teamworkBonus = showdownState.comboBonus;
                uiController.common.SetupTeamworkBonus(showdownState.comboBonus, showdownState.teamworkPoint.percent == 1.0f);
            }
        }
        if (isChargePointUse)
        {
            _chargePointBonus = state.miniGame.GetChargePointBonus();
            uiController.common.SetupChargePointBonus(_chargePointBonus);
        }

        yield return new WaitForSeconds(0.15f);

        // The displayed score uses the same multiplier-and-flat formula as CalcResult, without the
        // out bonus. Example: 100 raw, cheer 1.2, others neutral gives 120.
        damage = Mathf.CeilToInt(damage * _cardBonus * _itemBonus * _fierceFightingBonus + _teamworkBonus + _chargePointBonus);

        //スコアの加算表示
        yield return StartCoroutine(CoShowScoreBonus(damage));

        yield return new WaitForSeconds(0.2f);

        uiController.common.Score(damage);
        yield return new WaitForEndOfFrame();
        //カットインを消す
        uiController.common.HideCutin();
        // The combo display in team multi-raid waits on this flag, which the UI callback clears.
        bool isComboShooterPlaying = false;

        if (state.miniGame.eventMinigameType == EventMinigameType.TeamMultiRaid)
        {
            RaidTeamState teamRaidState = RaidTeamServiceGenerated.New().GetState();
            _comboBonus = teamRaidState.comboRatio;
            if (_comboBonus > 1.0f)
            {
                // コンボボーナスのコンボ数表示
                isComboShooterPlaying = true;
                // Shows the extra points from the combo, i.e. ceil(damage * combo) minus damage.
                // With 120 and a combo of 1.5 that is 60.
                uiController.common.UpComboDouble(() =>
                {
                    isComboShooterPlaying = false;
                }, resultType, Mathf.CeilToInt(damage * _comboBonus) - damage);

                while (isComboShooterPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }

                yield return new WaitForSeconds(0.5f);
            }
            uiController.common.ResetComboUpCallback();
        }

        // コンボ乗算計算
        damage = Mathf.CeilToInt(damage * _comboBonus);
        uiController.common.HideThunder();
        uiController.common.PlayCompleteCallback();
        uiController.common.ResetCompleteCallback();
        uiController.CoShootScoreNumber();
        if (_comboBonus > 1.0f)
        {
            uiController.CoShootComboNumber();
        }

        // コンボまでを一旦ためる
        yield return new WaitForSeconds(0.5f);

        //アウト
        if (_outBonus > 0)
        {
            bool isOutPlaying = true;
            uiController.common.ShowOut(() =>
            {
                isOutPlaying = false;
            });

            while (isOutPlaying)
            {
                yield return 0;
            }

            isOutPlaying = true;
            uiController.common.UpdateBonusNumber(_outBonus, () =>
            {
                isOutPlaying = false;
            });
            while (isOutPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
            
            yield return new WaitForSeconds(0.1f);
            uiController.common.HideOut();
            yield return uiController.CoShootBonusNumber(_outBonus);

            damage = Mathf.CeilToInt(damage + _outBonus);
            yield return new WaitForSeconds(0.05f);
        }

        // The animation controller is reset only for a real result, leaving it as is when the
        // result type is None.
        if (resultType != MiniGameCutin.ResultType.None)
        {
            _animationController.Reset();
        }

        OnResultComplete();

        // The stored counts, not the local ones, decide whether another action follows or
        // ActionComplete hands off to the caller.
        if (state.miniGame.actionCount < state.miniGame.actionAmount)
        {
            ActionAnimation();
        }
        else
        {
            ActionComplete();
        }
    }

    /// <summary>
    /// Starts one effect per active bonus, 0.05 seconds apart. It then waits for the first
    /// multiplier effect in a fixed priority order, updates the cut-in score, and finally waits for
    /// every started effect to finish.
    /// </summary>
    protected IEnumerator CoShowScoreBonus(int damage)
    {
        bool isCardShooterPlaying = false;
        bool isItemShooterPlaying = false;
        bool isFierceFightingShooterPlaying = false;
        bool isTeamworkBonusPlaying = false;
        bool isChargePointPlaying = false;
        MiniGameState state = MiniGameHelper.GetMiniGameState();
        // The item multiplier is read fresh from the state here rather than from _itemBonus.
        float itemBonus = state.miniGame.itemRatio;
        float teamWorkBonus = 1.0f;

        if (_cardBonus > 1f)
        {
            isCardShooterPlaying = true;
            uiController.common.ShootCheerDouble(() =>
            {
                isCardShooterPlaying = false;
            });
            yield return new WaitForSeconds(0.05f);
        }
        if (itemBonus > 1f)
        {
            isItemShooterPlaying = true;
            uiController.common.ShootItemEffectDouble(() =>
            {
                isItemShooterPlaying = false;
            });
            yield return new WaitForSeconds(0.05f);
        }
        if (_fierceFightingBonus > 1f)
        {
            isFierceFightingShooterPlaying = true;
            uiController.common.ShootFierceFightingDouble(() =>
            {
                isFierceFightingShooterPlaying = false;
            });
            yield return new WaitForSeconds(0.05f);
        }
        // The teamwork effect plays only for the TeamShowdown event type, with a combo ratio above
        // 1.
        if (state.miniGame.eventMinigameType == EventMinigameType.TeamShowdown)
        {
            TeamShowdownState showdownState = ShowdownServiceGenerated.New().GetState();
            teamWorkBonus = showdownState.comboRatio;
            if (teamWorkBonus > 1.0f)
            {
                isTeamworkBonusPlaying = true;
                uiController.common.ShootTeamworkBonus(() =>
                {
                    isTeamworkBonusPlaying = false;
                });
                yield return new WaitForSeconds(0.05f);
            }
        }
        if (_chargePointBonus > 0)
        {
            isChargePointPlaying = true;
            uiController.common.ShootChargePointBonus(() =>
            {
                isChargePointPlaying = false;
            });
            yield return new WaitForSeconds(0.05f);
        }

        // Runs when any multiplier bonus is above 1. The charge-point effect is waited for inside
        // it only through the final loop, or through its branch when the earlier bonuses are
        // inactive.
        if (_cardBonus > 1 || itemBonus > 1 || teamWorkBonus > 1 || _fierceFightingBonus > 1)
        {
            if (_cardBonus > 1)
            {
                while (isCardShooterPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            else if (itemBonus > 1)
            {
                while (isItemShooterPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            else if (teamWorkBonus > 1)
            {
                while (isTeamworkBonusPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            else if (_chargePointBonus > 0)
            {
                while (isChargePointPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            else if (_fierceFightingBonus > 1)
            {
                while (isFierceFightingShooterPlaying)
                {
                    yield return new WaitForEndOfFrame();
                }
            }

            uiController.common.ChangeCutinScore(damage);
            while (isCardShooterPlaying || isItemShooterPlaying || isTeamworkBonusPlaying || isChargePointPlaying || isFierceFightingShooterPlaying)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    protected virtual void OnResultComplete()
    {

    }

    protected virtual void ActionComplete()
    {
        // Hands control to the scene through its onActionComplete, when one is given.
        if (_param.onActionComplete != null)
        {
            _param.onActionComplete();
        }
    }

    public void End()
    {
        StartCoroutine(CoEnd());
    }

    protected virtual IEnumerator CoEnd()
    {
        MiniGameState mgState = MiniGameHelper.GetMiniGameState();

        // Play controls are hidden and disabled first, so no action can start during the ending.
        uiController.common.HideTapButton();
        uiController.common.HideBonusBalloon();
        uiController.common.DisableTapButton();
        if (mgState.miniGame.IsTeamShowdown())
        {
            uiController.common.HideBattingModeSwitchButton(false);
            uiController.common.HideBattingModeLine();
        }
        if (mgState.miniGame.IsCorps())
        {
            uiController.common.HideTapPointUseButton();
        }

        // Set only when the opponent's remaining life has reached zero. Event types not listed
        // below skip both endings and finish as a loss.
        bool isWinFinish = false;

        switch (mgState.miniGame.eventMinigameType)
        {
            case EventMinigameType.SingleRaid:
                {
                    PracticeState state = PracticeServiceGenerated.New().GetState();

                    // hp 0なら終了演出、残っていたら普通に終了演出
                    if (state.raidInfo.userRaid.remainLife <= 0)
                    {
                        isWinFinish = true;
                        yield return StartCoroutine(CoWinEnd());
                    }
                    else
                    {
                        yield return StartCoroutine(CoNormalEnd());
                    }
                }
                break;

            case EventMinigameType.TeamBattle:
            case EventMinigameType.TeamMultiRaid:
                {
                    yield return StartCoroutine(CoNormalEnd());
                }
                break;

            case EventMinigameType.TeamShowdown:
                {
                    TeamShowdownState state = ShowdownServiceGenerated.New().GetState();

                    // hp 0なら終了演出、残っていたら普通に終了演出
                    if ((state.teamShowdownInfo.rivalDataAfter != null && state.teamShowdownInfo.rivalDataAfter.remainLife <= 0)
                        || (state.teamShowdownInfo.npcIdRivalDataAfter != null && state.teamShowdownInfo.npcIdRivalDataAfter.remainLife <= 0))
                    {
                        isWinFinish = true;
                        yield return StartCoroutine(CoWinEnd());
                    }
                    else
                    {
                        yield return StartCoroutine(CoNormalEnd());
                    }
                }
                break;

            case EventMinigameType.Corps:
                {
                    CorpsState state = CorpsServiceGenerated.New().GetState();

                    // hp 0なら終了演出、残っていたら普通に終了演出
                    if (state.corpsInfo.afterTeamCorpsRaidEnemy.remainLife <= 0)
                    {
                        isWinFinish = true;
                        // In Corps games the win ending gets a boss flag taken from the defeated
                        // enemy's type.
                        yield return StartCoroutine(CoWinEnd(state.corpsInfo.afterTeamCorpsRaidEnemy.type == CorpsEnemyData.Type.Boss));
                    }
                    else
                    {
                        yield return StartCoroutine(CoNormalEnd());
                    }
                }
                break;

            case EventMinigameType.Duel:
                {
                    DuelState state = DuelServiceGenerated.New().GetState();

                    // hp 0なら終了演出、残っていたら普通に終了演出
                    if (state.duelInfo.afterUserRival.remainLife <= 0)
                    {
                        isWinFinish = true;
                        yield return StartCoroutine(CoWinEnd());
                    }
                    else
                    {
                        yield return StartCoroutine(CoNormalEnd());
                    }
                }
                break;
        }
        Finish(isWinFinish);
    }

    IEnumerator CoWinEnd(bool isBoss = false)
    {
        // Fades out the BGM over 0.3 seconds and waits 0.9 seconds before the win animation. The
        // jingle plays after the animation, followed by 2 seconds of hold.
        SoundManager.Instance.StopFade(0.3f);

        yield return new WaitForSeconds(0.9f);

        yield return StartCoroutine(_animationController.CoShowWin(isBoss));

        SoundManager.Instance.PlayJIN(JinId.GameWin);

        yield return new WaitForSeconds(2.0f);
    }

    IEnumerator CoNormalEnd()
    {
        yield return new WaitForSeconds(0.3f);

        // Mirrors CoStart: the tap rectangle allows skipping the end presentation and is enabled
        // again after PlayEnd, since a skip tap disables it.
        _clickTypeRect = ClickStatus.EndSkip;
        uiController.common.EnableTapRect();
        yield return uiController.PlayEnd();
        uiController.common.EnableTapRect();

        yield return uiController.HideStartEnd();
        _clickTypeRect = ClickStatus.None;

        yield return new WaitForSeconds(0.3f);
    }

    protected virtual void Finish(bool isWin = true)
    {
        SetTalkCharacterPositionForMiniGameResult();

        // Taps during the result screen complete the result display instead of leaving.
        _clickTypeRect = ClickStatus.ResultSkip;

        uiController.common.ShowShield();

        MiniGameState state = MiniGameHelper.GetMiniGameState();

        bool isTalk = true;

        // Same rule as in CoPlay, but applied to the enemy after the action and to endStoryData.
        if (state.miniGame.IsCorps())
        {
            CorpsInfo corpsInfo = (CorpsInfo)state.miniGame;
            if (corpsInfo.afterTeamCorpsRaidEnemy != null
                && corpsInfo.afterTeamCorpsRaidEnemy.IsBoss()
                && endStoryData != null
            )
            {
                isTalk = true;
            }
            else
            {
                isTalk = false;
            }
        }

        uiController.HidePlayUI();

        uiController.common.HideUserEventCheer();

        uiController.common.SetupResult(state.miniGame.eventMinigameType, isTalk, isWin);
        // With talk, AfterTalk runs from the talk callback; without it, AfterTalk runs straight
        // away.
        if (isTalk)
        {
            uiController.talk.ShowCharacter(endStoryData, false, delegate ()
            {
                uiController.talk.SpeakCharacter(endStoryData);

                AfterTalk(isWin);
            }
            );
        }
        else
        {
            AfterTalk(isWin);
        }
    }

    void AfterTalk(bool isWin = true)
    {
        MiniGameState state = MiniGameHelper.GetMiniGameState();
        // The tap text appears only when the session cannot be replayed. Back is shown for
        // restartable or team multi-raid games, moved down 53 units after a Corps win, and End is
        // shown for the rest.
        if (!CanPlayAgain())
        {
            if (state.IsRestartableMiniGame() || state.miniGame.IsTeamMultiRaid())
            {
                uiController.common.ShowTapText(MiniGameTap.TapText.Back,
                                                state.miniGame.IsCorps() && isWin? new Vector3(0, -53, 0) : Vector3.zero);
            }
            else
            {
                uiController.common.ShowTapText(MiniGameTap.TapText.End);
            }
        }
        uiController.common.EnableTapRect();

        // CoFinish starts only once the result display reports completion.
        uiController.common.ShowResult(delegate ()
        {
            StartCoroutine(CoFinish());
        });
    }

    protected virtual IEnumerator CoFinish()
    {
        // During the extension tutorial phase in Duel games, the normal finish is replaced: after
        // 2 seconds the cameras are hidden and the tutorial request starts, with its success
        // handler StartExtensionTutorial.
        if (NeedExecuteExtensionConvertTutorial())
        {
            yield return new WaitForSeconds(2f);
            ActiveCamera(false);

            TutorialServiceGenerated.New().TutorialExtensionJson(StartExtensionTutorial, Singleton<SystemMessageManager>.Instance.HandleError);
            yield break;
        }

        uiController.common.ShowAmuletSwitch();
        // Replayable sessions get the completion buttons. Otherwise the ticket animation plays and
        // FinishComplete waits for a tap.
        if (CanPlayAgain())
        {
            ShowResultCompleteButtons();
        }
        else
        {
            yield return uiController.ShowGetRaidTicketAnimation();
            _clickTypeRect = ClickStatus.FinishComplete;
            uiController.common.EnableTapRect();
            // If no tap arrives within 5 seconds, the coroutine dispatches the tap itself. A real
            // tap earlier stops this coroutine through OnClickFinishComplete, so completion runs
            // once.
            yield return new WaitForSeconds(5.0f);
            OnClickRect();
        }
    }

    protected virtual IEnumerator CoComplete()
    {
        // Fades the sound and hides the result UI. After 0.2 seconds it closes the cut-in and
        // waits for the close callback.
        Singleton<SoundManager>.Instance.StopFade(0.3f);
        uiController.talk.HideCharacter();
        uiController.common.HideTapText();
        uiController.common.HideResult();
        uiController.common.HideShield();
        uiController.common.HideBonusBalloon();
        yield return new WaitForSeconds(0.2f);

        bool isCutinClosed = false;
        cutinController.Close(delegate ()
        {
            isCutinClosed = true;
        });
        while (!isCutinClosed)
        {
            yield return null;
        }

        // Restores the practice UI hidden in Open: the footer for most games, the whole UI for
        // Knock, then the sub-header, and then the shield is removed.
        if (_practiceController != null)
        {
            PracticeState state = PracticeServiceGenerated.New().GetState();
            if (state.miniGame.miniGameType != MinigameType.Knock)
            {
                _practiceController.ShowFooterUI(true);
            }
            else
            {
                _practiceController.ShowUI();
            }

            _practiceController.ShowSubHeader(false);
            _practiceController.HideShield();
        }

        // onComplete runs last, after the cut-in is closed, so the caller sees a fully restored
        // screen.
        if (_onComplete != null)
        {
            _onComplete();
        }
    }

    public void ShakeCamera(float vibration)
    {
        // Forwards the vibration value to the camera controller's shake.
        cameraController.Shake(vibration);
    }

    bool NeedExecuteExtensionConvertTutorial()
    {
        // Returns true only when the user is in the ExtensionConvert tutorial phase and the game's
        // event type is Duel.
        if (!MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.ExtensionConvert))
        {
            return false;
        }

        MiniGameState state = MiniGameHelper.GetMiniGameState();

        switch (state.miniGame.eventMinigameType)
        {
            case EventMinigameType.Duel:
                return true;
        }

        return false;
    }

    bool CanPlayAgain()
    {
        MiniGameState state = MiniGameHelper.GetMiniGameState();
        // Non-restartable games can never play again; restartable ones ask the state.
        if (state.IsRestartableMiniGame())
        {
            return state.CanRestartMiniGame();
        }
        return false;
    }

    private void ShowResultCompleteButtons()
    {
        MiniGameState state = MiniGameHelper.GetMiniGameState();

        // Stays null unless a Corps boss exists after the action or a Duel fever point is at its
        // top level and not expired.
        DateTime? bonusTimeExpireTime = null;
        bool isWinBonusRival = false;

        switch (state.miniGame.eventMinigameType)
        {
            case EventMinigameType.Corps:
                {
                    CorpsInfo corpsInfo = (CorpsInfo)state.miniGame;
                    TeamCorpsRaidEnemyData teamCorpsEnemy = corpsInfo.afterTeamCorpsRaidEnemy;
                    if (teamCorpsEnemy != null && teamCorpsEnemy.IsBoss())
                    {
                        bonusTimeExpireTime = teamCorpsEnemy.expiredAt;
                    }
                }
                break;

            case EventMinigameType.Duel:
                {
                    DuelState duelState = DuelLogic.GetState();
                    if (duelState.bonusTimePoint != null
                        && !duelState.bonusTimePoint.IsExpired()
                        && duelState.bonusTimePoint.GetLevel(duelState.bonusTimePoint.percent) == Obtero.Models.Data.TeamEventFeverPointDetailData.Level.LevelMax)
                    {
                        bonusTimeExpireTime = duelState.bonusTimePoint.expiredAt;
                        if (duelState.duelInfo != null
                            && duelState.duelInfo.beforeUserRival != null
                            && duelState.duelInfo.beforeUserRival.rivalData.type == Obtero.Models.Data.RivalData.Type.Bonus)
                        {
                            isWinBonusRival = true;
                        }
                    }
                }
                break;
        }

        // Passes rival-dead, replayability, bonus-rival, required physical and expiry time to the
        // button panel, which decides what to show.
        uiController.common.ShowResultCompleteButtons(state.IsAfterMiniGameRivalDead(), CanPlayAgain(), isWinBonusRival, state.needPhysical, bonusTimeExpireTime);
    }

    protected void OnTapQuitGame()
    {
        // Completes without a restart.
        DoComplete(false);
    }

    protected void OnTapPlayAgain()
    {
        // Buttons are disabled while the checks run, and each early-return path enables them
        // again.
        uiController.common.DisableCompleteButtons();

        MiniGameState state = MiniGameHelper.GetMiniGameState();
        if (state.IsRestartableMiniGame())
        {
            // When physical is too low, the cameras are hidden behind the recovery dialog. Its
            // return callbacks call OnReturnGame, and its leave callbacks clear the restart flag.
            if (state.needPhysical > MyUserData.Instance.physical)
            {
                ActiveCamera(false);

                RecoveryPhysicalLogic.OpenRecoveryDialog(OnRecoveryPhysicalSuccess, OnRecoveryPhysicalFailure, OnReturnGame, OnLeaveForRecoveryPhysical, OnLeaveForRecoveryPhysical, OnReturnGame);
                uiController.common.EnableCompleteButtons();
                return;
            }

            // With the amulet switch on but no amulets left, a window opens. Its first callback
            // marks the choice to play, and its last callback then completes with a restart or
            // turns the cameras back on.
            if (uiController.common.IsAmuletSwitchOn() && state.GetChanceAmuletAmount() <= 0)
            {
                ActiveCamera(false);

                bool playAgain = false;
                AmuletSwitcher.OpenAmuletNotEnoughWindow(() =>
                {
                    playAgain = true;
                }, null, () =>
                {
                    if (playAgain)
                    {
                        DoComplete(true);
                    }
                    else
                    {
                        ActiveCamera(true);
                    }
                });
                uiController.common.EnableCompleteButtons();
                return;
            }

            // After the rival has died, Duel refreshes its info first and completes only after
            // comparing the bonus-time state before and after. Other event types log an error,
            // clear the restart flag and stay on the screen.
            if (state.IsAfterMiniGameRivalDead())
            {
                switch (state.miniGame.eventMinigameType)
                {
                    case EventMinigameType.Duel:
                        {
                            DuelState duelState = DuelLogic.GetState();
                            bool isBonusTime = duelState.IsBonusTimePointMax();
                            DuelLogic.UpdateInfo(true, () =>
                            {
                                // When bonus time starts or ends through the refresh, a dialog
                                // opens whose OK leaves without a restart through
                                // OnStartBonusWhenRestart.
                                if (!isBonusTime && duelState.IsBonusTimePointMax())
                                {
                                    Singleton<SystemMessageManager>.Instance.OpenDialog(Localization.instance.Get("duel_minigame_start_bonus_time_dialog_title"), Localization.instance.Get("duel_minigame_start_bonus_time_dialog_message"),
                                        SystemMessageManager.DialogButtonType.Ok, OnStartBonusWhenRestart);
                                }
                                else if (isBonusTime && !duelState.IsBonusTimePointMax())
                                {
                                    Singleton<SystemMessageManager>.Instance.OpenDialog(Localization.instance.Get("duel_minigame_end_bonus_time_dialog_title"), Localization.instance.Get("duel_minigame_end_bonus_time_dialog_message"),
                                        SystemMessageManager.DialogButtonType.Ok, OnStartBonusWhenRestart);
                                }
                                else
                                {
                                    DoComplete(true);
                                }
                            }, (Obtero.Models.Data.Metadata meta) =>
                            {
                                Singleton<SystemMessageManager>.Instance.HandleError(meta, () =>
                                {
                                    // On error, the buttons are enabled again only if the UI
                                    // objects still exist, since the scene may have been torn down
                                    // while the request was pending.
                                    if (!uiController.isDestroiedObject && !uiController.common.isDestroiedObject)
                                    {
                                        uiController.common.EnableCompleteButtons();
                                    }
                                });
                            });
                            break;
                        }
                    default:
                        {
                            Debug.LogError("rival is dead");
                            state.restartMinigame = false;
                            break;
                        }
                }
                return;
            }
        }

        // Reached when no check intervened, including for non-restartable games, where DoComplete
        // leaves the restart flag unchanged.
        DoComplete(true);
    }

    protected void ShowAllItemsGrewUpNotification()
    {
        // The cameras stay off while the dialog is open, and its OK callback turns them back on.
        ActiveCamera(false);

        Beltelio.Singleton<SystemMessageManager>.Instance.OpenDialog(
            Localization.instance.Get("multi_selection_all_items_grew_up_title"),
            Localization.instance.Get("multi_selection_all_items_grew_up_body"),
            SystemMessageManager.DialogButtonType.Ok, () =>
            {
                ActiveCamera(true);
            });
    }

    protected void OnStartBonusWhenRestart()
    {
        // Leaves without a restart.
        DoComplete(false);
    }

    /// <summary>リスタートせずに終了する場合は全身のシーンに戻りたいので、<br />
    /// minigameモデルを書き換えた上でCompleteしている
    /// </summary>
    protected void DoComplete(bool isRestart)
    {
        MiniGameState state = MiniGameHelper.GetMiniGameState();
        // Only restartable games store the choice. Setup clears it again when the next session
        // starts.
        if (state.IsRestartableMiniGame())
        {
            state.restartMinigame = isRestart;
        }
        StartCoroutine(CoComplete());
    }

    protected virtual void OnRecoveryPhysicalSuccess()
    {
    }

    protected virtual void OnRecoveryPhysicalFailure(Obtero.Models.Data.Metadata metadata)
    {
        // Reports the error and turns both cameras back on, the same effect as ActiveCamera(true).
        Singleton<SystemMessageManager>.Instance.HandleError(metadata);
        cameraController.animationCamera.gameObject.SetActive(true);
        cameraController.uiCamera.gameObject.SetActive(true);
    }

    protected virtual void OnLeaveForRecoveryPhysical()
    {
        // 回復している場合はリスタートの処理をやめた方が良いので対応。
        // 回復している場合はmodel情報が削除されるのでこの処理はなくてもOK
        MiniGameState state = MiniGameHelper.GetMiniGameState();
        // Clears the restart request so that leaving for recovery does not restart the game.
        if (state.IsRestartableMiniGame())
        {
            state.restartMinigame = false;
        }
    }

    protected void OnReturnGame()
    {
        // Turns the cameras back on after a dialog closes without leaving.
        ActiveCamera(true);
    }
    void StartExtensionTutorial()
    {
        // Plays the tutorial talk from the extension tutorial state. When the talk completes, the
        // scene root transitions to the town scene.
        SceneRoot root = GetSceneRoot() as SceneRoot;
        ExtensionTutorialState state = TutorialServiceGenerated.New().GetExtensionTutorialState();
        Obtero.Models.Data.StoryData storyData = state.storyInfo.gameItemExperienceMaxAfter;
        TalkBase.TalkCompleteDelegate callback = () =>
        {
            root.StartTransition(() =>
            {
                Beltelio.Singleton<SceneManager>.Instance.ChangeScene<TownScene>();
            });
        };
        Button.ButtonParamsForLabelText button = new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_game_item_experience_max_after"), null, null, SeId.Button, false);
        TalkLargeScene.Open(storyData, callback, null, TalkSceneBase.CloseType.Auto, true, button);
    }
    private void SetTalkCharacterPositionForMiniGamePlay()
    {
        // In Duel games the talk character is moved to y 0 for play; other types keep its current
        // position.
        Vector3 currentTransform = uiController.talk.transform.localPosition;

        var state = MiniGameHelper.GetMiniGameState();
        switch (state.miniGame.eventMinigameType)
        {
            case EventMinigameType.Duel:
                currentTransform.y = 0;
                break;
        }
        uiController.talk.transform.localPosition = currentTransform;
    }

    private void SetTalkCharacterPositionForMiniGameResult()
    {
        // In Duel games the talk character is moved to y 40 for the result screen; other types
        // keep its current position.
        Vector3 currentTransform = uiController.talk.transform.localPosition;

        var state = MiniGameHelper.GetMiniGameState();
        switch (state.miniGame.eventMinigameType)
        {
            case EventMinigameType.Duel:
                currentTransform.y = 40;
                break;
        }
        uiController.talk.transform.localPosition = currentTransform;
    }
}
