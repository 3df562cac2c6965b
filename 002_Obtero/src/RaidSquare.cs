/*
 * Runs a board square that holds a raid boss. It shows the boss avatar and level, and when the
 * player stops on it, it fetches the raid detail, starts the matching mini-game, sends the attack
 * result and turns the square back into a normal one. Control moves through callbacks: OnStop
 * leads to Detail, or straight to the mini-game on resume. The mini-game scene then calls
 * OnMiniGameOpen, OnAttack and OnMiniGameFinish in turn, and the stop ends when a flip callback
 * invokes _onStopFinished. Progress lives in the PracticeState returned by the services (raidInfo
 * and resumePhase) and is saved with SaveResumeData after each phase change.
 */
using UnityEngine;
using System;

using Beltelio;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Obtero.Common;

public class RaidSquare : NpcSquare
{
    /// <summary>
    /// Shown only when the raid state carries a level, and hidden again in ReleaseAvatar.
    /// </summary>
    [SerializeField] GameObject _levelObject;
    [SerializeField] NumberImage _levelNumber;
    /// <summary>
    /// Typed attributes of this square's data, read once in SetUp and used by the later steps for
    /// event id, mini-game type, character, damages and background.
    /// </summary>
    RaidSquareAttrsData _attrs;

    /// <summary>
    /// Returns true unconditionally, replacing the base default of false.
    /// </summary>
    public override bool isForceStop {
        get { return true; }
    }

    protected override string flipSquareImageNamePrefix {
        get { return "square_event_rival_change_"; }
    }

    public override void SetUp(
        PracticeController practiceController,
        int index,
        SquareBase square,
        SquareData squareData,
        Action onPassFinished,
        Action onStopFinished
    )
    {
        base.SetUp(practiceController, index, square, squareData, onPassFinished, onStopFinished);
        _attrs = squareData.GetTypedAttrs<RaidSquareAttrsData>();

        var characterType = _attrs.characterType;
        var raidId        = _attrs.characterId;

        // Npc and Cutie look the boss up in master data by characterId; any other character type
        // falls back to the current user's cutie avatar.
        switch (characterType)
        {
        case CharacterType.Npc:
            NpcData npc = MasterDataManager.GetNpc(raidId);
            NpcAvatarAnimationData npcAvatarAnimationData = npc.avatarAnimationData;
            this.SetUpAvatar(npcAvatarAnimationData);
            break;
        case CharacterType.Cutie:
            CutieData cutie = MasterDataManager.GetCutie(raidId);
            this.SetUpAvatar(cutie.avatarAnimationData);
            break;
        default:
            this.SetUpAvatar(MyUserData.Instance.GetCurrentCutieData().avatarAnimationData);
            break;
        }

        { // Squareの情報を表示
            // The level panel is only switched on here; when raidLevel has no value, _levelObject
            // keeps whatever active state it already had.
            var state = PracticeRaidService.New().GetState();
            if (state.raidLevel.HasValue)
            {
                _levelObject.SetActive(true);
                _levelNumber.SetNumber(state.raidLevel.Value);
            }
        }
    }

    protected override void ReleaseAvatar()
    {
        // The level panel is hidden whenever the avatar is released, which happens in
        // OnMiniGameOpen and NoBoss.
        _levelObject.SetActive(false);
        base.ReleaseAvatar();
    }

    public override void OnStop()
    {
        PrepareStop();
        _practiceController.PlayAvatarAnimation(PlayerAvatarAnimation.AnimationName.Stand);

        PracticeRaidService service = PracticeRaidService.New();
        PracticeState state = service.GetState();
        // A resumed session in the RaidPlay or RaidAttack phase reuses the saved raid info, so no
        // Detail request is sent and the explanation board is skipped. Other phases, and fresh
        // stops, request the detail first.
        if (state.resumed)
        {
            switch (state.resumePhase)
            {
            case PracticeState.ResumePhase.RaidPlay:
            case PracticeState.ResumePhase.RaidAttack:
                InitRaidValues();
                StartMiniGame();
                break;
            default:
                GetDetailThenStartMiniGame();
                break;
            }
        }
        else
        {
            GetDetailThenStartMiniGame();
        }
    }

    private void GetDetailThenStartMiniGame()
    {
        PracticeRaidService service = PracticeRaidService.New();
        PracticeState state = service.GetState();
        // The success callback checks raidInfo on the state object fetched before the request; a
        // null or non-Alive userRaid leads to NoBoss. On error only HandleError runs, so
        // _onStopFinished is not called on that path.
        service.Detail(_attrs.eventId, _attrs.minigameType, state.practiceToken, state.IsAmuletEnabled, () =>
                {
                    if (state.raidInfo.userRaid != null && state.raidInfo.userRaid.status == UserRaidLargeData.Status.Alive)
                    {
                        InitRaidValues();
                        DefaultStartMiniGame();
                    }
                    else
                    {
                        NoBoss();
                    }
                },
                (meta) =>
                {
                    Singleton<SystemMessageManager>.Instance.HandleError(meta);
                });
    }

    private void InitRaidValues()
    {
        // Copies the square's attributes into raidInfo. It dereferences raidInfo.userRaid, so it
        // needs raid data either from Detail or from resumed data.
        PracticeState raidState = PracticeRaidService.New().GetState();
        PracticeRaidInfo raidInfo = raidState.raidInfo;

        var raidData = raidInfo.userRaid.raidData;
        raidInfo.eventId = _attrs.eventId;
        raidInfo.raidId   = _attrs.characterId;
        raidInfo.raidType = _attrs.characterType;
        raidInfo.points   = _attrs.raidDamages;
        raidInfo.miniGameType = _attrs.minigameType;
        raidInfo.eventRaidType = EventRaidType.Player;
        // A square background of 0 falls back to the raid data's background; any other value
        // overrides it.
        if (_attrs.background != 0) raidInfo.backgroundId = _attrs.background;
        else raidInfo.backgroundId = raidData.background;

        // Records totalUserPoint as it stands before the mini-game starts.
        raidInfo.initUserPoint = raidInfo.totalUserPoint;

        raidInfo.eventType = EventType.Raid;
        raidInfo.difficulty = raidData.difficulty;
        raidInfo.eventMinigameType = EventMinigameType.SingleRaid;

        // The knock distance and ball pattern are generated only when no pattern exists yet, so a
        // resumed Knock game keeps the ones it already had.
        if (raidState.miniGame.miniGameType == MinigameType.Knock
            && raidState.raidInfo.knockBallPattern == null
            )
        {
            MinigameKnockDifficultyData difficulty = MinigameKnockDifficultyData.GetFromDifficulty(raidState.raidInfo.difficulty);
            raidState.raidInfo.knockDistance = difficulty.startingDistance;
            raidState.raidInfo.knockBallPattern = difficulty.GeneratePositionPattern();
        }
    }

    private void NoBoss()
    {
        // With no alive boss, the square becomes a normal square in state and is saved for resume,
        // then flipped visually; _onStopFinished runs once the flip finishes.
        ReleaseAvatar();
        FixPlayerAvatarPosition();
        PracticeState state = PracticeService.New().GetState();
        state.ChangeSquareData(_squareIndex, SquareData.CreateNormalSquareData());
        state.SaveResumeData();
        this.FlipToNormalSquare(() =>
        {
            _onStopFinished();
        });
    }

    private delegate void OnCompleteDelegate();
    private void ShowEncountStory(OnCompleteDelegate onComplete)
    {
        PracticeState state = PracticeService.New().GetState();
        // Plays the encounter story only when both raidInfo and its encountStory exist; otherwise
        // onComplete runs at once.
        if (state.raidInfo != null && state.raidInfo.encountStory != null)
        {
            TalkSceneBase.Background background = TalkSceneBase.Background.Default;
            // Stage 19 is the only stage that gets a non-default background here.
            if (state.practice.stage == 19)
            {
                background = TalkSceneBase.Background.SnowBallFight;
            }
            TalkScene.Open(state.raidInfo.encountStory, () => { onComplete(); }, TalkBase.CompleteType.Tap, null, TalkSceneBase.CloseType.Auto, null, true, background);
        }
        else
        {
            onComplete();
        }
    }

    void PlayExplanationBoard(ExplanationBoardScene.CompleteDelegate onComplete)
    {
        // Batting is the fallback, the pitching types map to the duel pitching board, and Knock
        // maps to its own board.
        TutorialManager.Explanation explanation = TutorialManager.Explanation.MinigameBatting;
        switch (_attrs.minigameType)
        {
        case MinigameType.Pitching:
        case MinigameType.PitchingDuel:
        case MinigameType.PitchingDuelLeft:
            explanation = TutorialManager.Explanation.MinigameDuelPitching;
            break;

        case MinigameType.Knock:
            explanation = TutorialManager.Explanation.MinigameKnock;
            break;

        default:
            explanation = TutorialManager.Explanation.MinigameBatting;
            break;
        }

        // Read status is tracked per event id and explanation, and it is marked read right after
        // the board opens, before onComplete runs.
        bool readExplanation = Singleton<TutorialManager>.Instance.HasReadExplanation(_attrs.eventId, explanation);
        if (!readExplanation)
        {
            ExplanationBoardScene.SceneParam param = new ExplanationBoardScene.SceneParam(explanation, onComplete, 0.1f);
            ExplanationBoardScene.Open(param);
            Singleton<TutorialManager>.Instance.ReadExplanation(_attrs.eventId, explanation);
        }
        else
        {
            // When the board was already read, onComplete is called directly, guarded against
            // null.
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    private void DefaultStartMiniGame()
    {
        PracticeState state = PracticeRaidService.New().GetState();
        // Each call resets the action count to zero; pitching types allow 3 actions and every
        // other type allows 5.
        state.raidInfo.actionCount = 0;

        if (_attrs.minigameType == MinigameType.PitchingDuel
            || _attrs.minigameType == MinigameType.Pitching
            || _attrs.minigameType == MinigameType.PitchingDuelLeft
            )
        {
            state.raidInfo.actionAmount = 3;
        }
        else
        {
            state.raidInfo.actionAmount = 5;
        }

        // Saving RaidPlay before the board opens lets OnStop on a resumed session skip Detail and
        // the explanation and go straight to StartMiniGame.
        state.resumePhase = PracticeState.ResumePhase.RaidPlay;
        state.SaveResumeData();
        PlayExplanationBoard(() => { StartMiniGame(); });
    }

    void StartMiniGame()
    {
        _practiceController.HideTalker();
        MiniGameScene.SceneParam sceneParam = GetRaidSceneParam();

        PracticeState state = PracticeService.New().GetState();
        // The scene is chosen by the mini-game type stored on the state, with batting as the
        // fallback for any unlisted type.
        switch (state.miniGame.miniGameType)
        {
        case MinigameType.Pitching:
        case MinigameType.PitchingDuel:
        case MinigameType.PitchingDuelLeft:
            MiniGamePitchingDuelScene.PlayEventAnimation(sceneParam);
            break;

        case MinigameType.Knock:
            MiniGameKnockScene.PlayEventAnimation(sceneParam);
            break;

        default:
            MiniGameBattingScene.PlayEventAnimation(sceneParam);
            break;
        }
    }

    MiniGameScene.SceneParam GetRaidSceneParam()
    {
        // Builds a new parameter object on each call and wires the scene callbacks: opening
        // releases the avatar, action completion sends the attack, and completion finishes the
        // stop.
        return new MiniGameScene.SceneParam()
        {
            controller       = _practiceController,
            onShowComplete   = OnMiniGameOpen,
            onActionComplete = OnAttack,
            onComplete       = OnMiniGameFinish,
        };
    }

    void OnMiniGameOpen()
    {
        ReleaseAvatar();
        FixPlayerAvatarPosition();
    }

    void OnAttack()
    {
        // Built before the request so the success callback can hand it to ShowResult, which
        // switches it to End mode.
        MiniGameScene.SceneParam raidSceneParam = GetRaidSceneParam();

        PracticeRaidService service = PracticeRaidService.New();
        PracticeState state = service.GetState();
        UserRaidLargeData userRaid = state.raidInfo.userRaid;

        // A prepared raidAttackRequest is sent as is; otherwise the request is assembled from the
        // counts and points on raidInfo. Both paths share the same success and error handling.
        if (state.raidInfo.raidAttackRequest != null)
        {
            service.Attack(
                state.raidInfo.raidAttackRequest,
                () =>
                {
                    OnAttackSuccess();
                    ShowResult(raidSceneParam);
                },
                (meta) =>
                {
                    Singleton<SystemMessageManager>.Instance.HandleError(meta);
                });
        }
        else
        {
            service.Attack(
                state.raidInfo.successCount,
                userRaid.id,
                state.miniGame.miniGameType,
                state.raidInfo.actionPoint,
                state.raidInfo.rawActionPoint,
                DuelLogic.IsApplyBonusDamage(state.raidInfo),
                state.practiceToken,
                state.IsAmuletEnabled,
                () =>
                {
                    OnAttackSuccess();
                    ShowResult(raidSceneParam);
                },
                (meta) =>
                {
                    Singleton<SystemMessageManager>.Instance.HandleError(meta);
                });
        }
    }

    void OnAttackSuccess()
    {
        PracticeState state = PracticeRaidService.New().GetState();
        state.ChangeSquareData(_squareIndex, SquareData.CreateNormalSquareData());
        // This square is marked normal in state whether or not the boss died. Only squares after
        // _squareIndex are scanned, so earlier squares keep their data.
        if (state.raidInfo.userRaidAfter.status == UserRaidLargeData.Status.Dead)
        {
            // bossを倒した場合
            // 以降のsquareDataを初期化する
            for (int i = _squareIndex + 1; i < state.squareDataList.Count; i++)
            {
                var s = state.squareDataList[i];
                if (s.type == SquareData.SquareType.Raid)
                {
                    state.ChangeSquareData(i, SquareData.CreateNormalSquareData());
                }
            }
        }
        // Moving back to Idle, with the request cleared and saved, means a later resume no longer
        // takes the RaidPlay path or resends this request.
        state.resumePhase = PracticeState.ResumePhase.Idle;
        state.raidInfo.raidAttackRequest = null;
        state.SaveResumeData();
    }

    void ShowResult(MiniGameScene.SceneParam raidSceneParam)
    {
        // The End mode reaches a scene only through AddScene; an already active scene gets
        // ShowResult() instead.
        raidSceneParam.playMode = MiniGameScene.PlayMode.End;

        PracticeState state = PracticeService.New().GetState();
        switch (state.miniGame.miniGameType)
        {
        case MinigameType.Pitching:
        case MinigameType.PitchingDuel:
        case MinigameType.PitchingDuelLeft:
            ShowResult<MiniGamePitchingDuelScene>(raidSceneParam);
            break;

        case MinigameType.Knock:
            ShowResult<MiniGameKnockScene>(raidSceneParam);
            break;

        default:
            ShowResult<MiniGameBattingScene>(raidSceneParam);
            break;
        }
    }

    void ShowResult<T>(object sceneParam)
        where T : MiniGameScene
    {
        T raidScene = Singleton<SceneManager>.Instance.GetActiveScene<T>();
        if (raidScene != null)
        {
            raidScene.ShowResult();
        }
        else
        {
            // previewなどでResultから始める時用
            Singleton<SceneManager>.Instance.AddScene<T>(null, sceneParam);
        }
    }

    void OnMiniGameFinish()
    {
        // The encounter story plays after the mini-game closes, and only then is the stop
        // finished.
        ShowEncountStory(() =>
                {
                    FinishOnStopAction();
                });
    }

    void FinishOnStopAction()
    {
        // Flips this square and hands _onStopFinished to the flip callback; later Raid squares are
        // flipped with no callback.
        FlipToNormalSquare(() =>
        {
            _onStopFinished();
        });

        // The boss status is read here, before raidInfo is cleared below. This loop flips the
        // square objects, matching the squareDataList changes made in OnAttackSuccess.
        PracticeState state = PracticeRaidService.New().GetState();
        if (state.raidInfo.userRaidAfter.status == UserRaidLargeData.Status.Dead)
        {
            // bossを倒した場合
            // squareのdataも初期化する
            for (int i = _squareIndex + 1; i < _practiceController.Squares.Count; i++)
            {
                var s = _practiceController.Squares[i];
                if (s.squareType == SquareData.SquareType.Raid)
                {
                    (s as RaidSquare).FlipToNormalSquare(null);
                }
            }
        }
        // Clearing raidInfo and saving leaves no raid info in the resume data.
        state.raidInfo = null;
        state.SaveResumeData();
    }
}
