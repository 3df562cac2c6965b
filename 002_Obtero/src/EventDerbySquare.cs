/*
 * Handles a derby event square that runs a home-run mini game against a character on stop. SetUp
 * reads the derby attrs and builds the opponent avatar. OnStop either resumes a mini game whose
 * saved phase is play or complete, or asks the derby service for details; if there is no user
 * derby, the square turns normal and flips. Starting a game stores its values and the DerbyPlay
 * phase, shows the explanation board once per event, and opens the mini game scene with callbacks.
 * On completion the result is sent, the square turns normal with an Idle phase and results show;
 * when the scene finishes, the square flips and derbyInfo is cleared.
 */
using System;
using Beltelio;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;
using Object = UnityEngine.Object;

public class EventDerbySquare : NpcSquare
{
    /// <summary>
    /// Read in SetUp; it supplies the event id, character, mini game type and background used by
    /// the later steps.
    /// </summary>
    private DerbySquareAttrsData _attrs;

    private delegate void OnCompleteDelegate();

    public override bool isForceStop { get { return true; } }

    protected override string flipSquareImageNamePrefix { get { return "square_event_rival_change_"; } }


#region Setup

    public override void SetUp(PracticeController practiceController, int index, SquareBase square, SquareData squareData, Action onPassFinished, Action onStopFinished)
    {
        base.SetUp(practiceController, index, square, squareData, onPassFinished, onStopFinished);

        _attrs = squareData.GetTypedAttrs<DerbySquareAttrsData>();
        CharacterType characterType = _attrs.characterType;
        int characterId = _attrs.characterId;

        // NPC and cutie opponents are looked up in master data by characterId, and any other type
        // uses the user's current cutie.
        switch (characterType)
        {
            case CharacterType.Npc:
                NpcData npc = MasterDataManager.GetNpc(characterId);
                NpcAvatarAnimationData npcAnimationData = npc.avatarAnimationData;
                SetUpAvatar(npcAnimationData);
                break;

            case CharacterType.Cutie:
                CutieData cutie = MasterDataManager.GetCutie(characterId);
                SetUpAvatar(cutie.avatarAnimationData);
                break;

            default:
                SetUpAvatar(MyUserData.Instance.GetCurrentCutieData().avatarAnimationData);
                break;
        }
    }

    protected override void ReleaseAvatar()
    {
        base.ReleaseAvatar();
    }

#endregion

#region Stage stop

    public override void OnStop()
    {
        PrepareStop();

        _practiceController.PlayAvatarAnimation(PlayerAvatarAnimation.AnimationName.Stand);

        var service = PracticeDerbyServiceGenerated.New();
        var state = service.GetState();
        var resumed = state.resumed;

        // Resuming in DerbyPlay or DerbyComplete skips Detail and rebuilds the values from the
        // saved derbyInfo; any other phase fetches details again.
        if (resumed)
        {
            switch (state.resumePhase)
            {
                case PracticeState.ResumePhase.DerbyPlay:
                case PracticeState.ResumePhase.DerbyComplete:
                    InitDerbyValues();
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
        var service = PracticeDerbyServiceGenerated.New();
        var state = service.GetState();

        // Errors go to SystemMessageManager, and on that path this square neither starts the game
        // nor ends the stop.
        service.Detail(_attrs.eventId, state.practiceToken, state.IsAmuletEnabled,
            () =>
            {
                // A null userDerby means there is no opponent, so NoBoss ends the stop without a
                // game.
                if (state.derbyInfo.userDerby != null)
                {
                    // Only a fresh start clears the max distance; the resume path keeps the saved
                    // value.
                    state.derbyInfo.maxDistanceInGame = 0f;
                    InitDerbyValues();
                    DefaultStartMiniGame();
                }
                else
                {
                    NoBoss();
                }
            },
            meta => { Singleton<SystemMessageManager>.Instance.HandleError(meta); });
    }

    private void InitDerbyValues()
    {
        var service = PracticeDerbyServiceGenerated.New();
        var state = service.GetState();
        var miniGame = state.derbyInfo;
        // Requires userDerby to be set. The detail path checks it, and the resume path takes it
        // from saved state.
        var derby = miniGame.userDerby.derbyData;

        miniGame.eventId = _attrs.eventId;
        miniGame.derbyId = _attrs.characterId;
        miniGame.derbyType = _attrs.characterType;
        miniGame.points = derby.scores;
        miniGame.distances = derby.baseDistances;
        miniGame.miniGameType = _attrs.minigameType;
        // A nonzero attrs background overrides the derby's; a value of 0 falls back to
        // derby.background.
        if (_attrs.background != 0)
        {
            miniGame.backgroundId = _attrs.background;
        }
        else
        {
            miniGame.backgroundId = derby.background;
        }
        // Takes a snapshot of the user's points before the game.
        miniGame.initUserPoint = miniGame.totalUserPoint;
        miniGame.eventType = Obtero.Const.EventType.Derby;
        miniGame.eventRaidType = EventRaidType.Player;
        miniGame.difficulty = derby.difficulty;
        miniGame.eventMinigameType = EventMinigameType.HomerunDerby;
    }

    private void NoBoss()
    {
        // The avatar is removed and the normal square is saved before the flip, and the stop ends
        // from the flip's callback.
        ReleaseAvatar();
        FixPlayerAvatarPosition();

        var state = PracticeServiceGenerated.New().GetState();
        state.ChangeSquareData(_squareIndex, SquareData.CreateNormalSquareData());
        state.SaveResumeData();

        FlipToNormalSquare(() =>
        {
            _onStopFinished();
        });
    }

    private void PlayExplanationBoard(ExplanationBoardScene.CompleteDelegate onComplete)
    {
        TutorialManager.Explanation explanation = TutorialManager.Explanation.MinigameHomerun;
        // Read status is tracked per event id, so each event shows the board only once.
        bool readExplanation = Singleton<TutorialManager>.Instance.HasReadExplanation(_attrs.eventId, explanation);
        // When the board opens, onComplete goes into its scene param and the board is marked read
        // at once; otherwise onComplete runs directly.
        if (!readExplanation)
        {
            var param = new ExplanationBoardScene.SceneParam(explanation, onComplete);
            ExplanationBoardScene.Open(param);
            Singleton<TutorialManager>.Instance.ReadExplanation(_attrs.eventId, explanation);
        }
        else if (onComplete != null)
        {
            onComplete();
        }
    }

    private void DefaultStartMiniGame()
    {
        PracticeDerbyService service = PracticeDerbyServiceGenerated.New();
        PracticeState state = service.GetState();

        // Sets five actions per game, counted from zero. The DerbyPlay phase is saved so that a
        // resume goes straight to StartMiniGame.
        state.derbyInfo.actionCount = 0;
        state.derbyInfo.actionAmount = 5;
        state.resumePhase = PracticeState.ResumePhase.DerbyPlay;
        state.SaveResumeData();
        PlayExplanationBoard(StartMiniGame);
    }

    private void StartMiniGame()
    {
        _practiceController.HideTalker();

        MiniGameScene.SceneParam param = GetMiniGameSceneParam();
        MiniGameHomerunScene.PlayEventAnimation(param);
    }

    /// <summary>
    /// Each call builds a new param. The show callback removes this square's avatar, action
    /// completion sends the result, and finish ends the stop.
    /// </summary>
    private MiniGameScene.SceneParam GetMiniGameSceneParam()
    {
        var param = new MiniGameScene.SceneParam
        {
            controller = _practiceController,
            onShowComplete = OnMiniGameOpen,
            onActionComplete = OnGameComplete,
            onComplete = OnMiniGameFinish
        };
        return param;
    }

    private void OnMiniGameOpen()
    {
        ReleaseAvatar();
        FixPlayerAvatarPosition();
    }

    // ミニゲーム(アクションを行い切った時)
    private void OnGameComplete()
    {
        MiniGameScene.SceneParam param = GetMiniGameSceneParam();

        var service = PracticeDerbyServiceGenerated.New();
        var state = service.GetState();
        var userDerby = state.derbyInfo.userDerby;

        // A stored complete request is sent as it is; otherwise the request is built from the
        // current derbyInfo values, the practice token and the amulet flag.
        if (state.derbyInfo.derbyCompleteRequest != null)
        {
            service.Complete(
                state.derbyInfo.derbyCompleteRequest,
                () =>
                {
                    OnGameCompleteSuccess();
                    ShowResult(param);
                },
                meta => { Singleton<SystemMessageManager>.Instance.HandleError(meta); });
        }
        else
        {
            service.Complete(
                userDerby.eventId, state.derbyInfo.actionPoint, state.derbyInfo.homerunSumCount, state.derbyInfo.maxDistanceInGame, state.practiceToken, state.IsAmuletEnabled,
                () =>
                {
                    OnGameCompleteSuccess();
                    ShowResult(param);
                },
                meta => { Singleton<SystemMessageManager>.Instance.HandleError(meta); });
        }
    }

    /// <summary>
    /// Clearing the stored request and setting Idle means a later resume does not take the
    /// DerbyPlay or DerbyComplete path.
    /// </summary>
    private void OnGameCompleteSuccess()
    {
        var state = PracticeDerbyServiceGenerated.New().GetState();

        state.ChangeSquareData(_squareIndex, SquareData.CreateNormalSquareData());
        state.resumePhase = PracticeState.ResumePhase.Idle;
        state.derbyInfo.derbyCompleteRequest = null;
        state.SaveResumeData();
    }

    private void ShowResult(MiniGameScene.SceneParam sceneParam)
    {
        // Switches the param to end mode before the results show.
        sceneParam.playMode = MiniGameScene.PlayMode.End;
        ShowResult<MiniGameHomerunScene>(sceneParam);
    }

    private void ShowResult<T>(object sceneParam) where T : MiniGameScene
    {
        var scene = Singleton<SceneManager>.Instance.GetActiveScene<T>();
        // An open scene of type T shows its results directly; otherwise a new scene is added with
        // the param.
        if (scene != null)
        {
            scene.ShowResult();
        }
        else
        {
            Singleton<SceneManager>.Instance.AddScene<T>(null, sceneParam);
        }
    }

    // ミニゲームが終了しマスに戻ったとき
    private void OnMiniGameFinish() { FinishOnStopAction(); }

    private void FinishOnStopAction()
    {
        // The flip starts first, and derbyInfo is cleared and saved as soon as that call returns.
        FlipToNormalSquare(() =>
        {
            _onStopFinished();
        });

        var service = PracticeDerbyServiceGenerated.New();
        var state = service.GetState();
        state.derbyInfo = null;
        state.SaveResumeData();
    }

#endregion
}
