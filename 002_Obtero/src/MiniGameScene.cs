/*
 * Base scene for the mini games. InitWithParam stores the SceneParam and subscribes to the
 * time-sync and pause events, and Format undoes both. InitAsync queues asset loads (raid faces,
 * raid icon atlas, background atlas, rival avatar faces) in a Task, swaps in the loaded atlases,
 * and only then calls the base InitAsync. StartScene hands the cut-in prefabs over, wires the UI
 * scene's controllers into the event controller, and calls Play. End passes the closing story and
 * ends the controller, which leads to Complete: the original completion callback runs once and the
 * stage animation restarts.
 */
using Obtero.Models.Data;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Assets;
using Obtero.Models.State;

public class MiniGameScene : SceneRoot
{
    public enum Screen : int
    {
        Narrow,
        Wide,
        Full
    }

    /// <summary>
    /// Handed in by the caller. PrepareAnimation stores onComplete in _onComplete and replaces it
    /// with Complete.
    /// </summary>
    public class SceneParam
    {
        public PracticeController controller = null;
        public OnComplete onShowComplete = null;
        public OnAttack onActionComplete = null;
        public MiniGameController.OnCompleteDelegate onComplete = null;
        /// <summary>
        /// Play starts the controller's Play. End opens the controller and goes straight to End.
        /// </summary>
        public PlayMode playMode = PlayMode.Play;
    }

    public enum PlayMode
    {
        Play = 1,
        End
    }

    public delegate void OnComplete();

    public delegate void OnAttack();

    public override void Awake()
    {
        // The game's UI, cut-ins and camera come with it, as its scene file named them.
        relativeScenes = new string[] { "MiniGameUIScene" };
        base.Awake();
    }

    [UnityEngine.SerializeField]
    protected MiniGameController _eventController = null;

    [UnityEngine.SerializeField]
    protected UIAtlas _raidIconAtlas;

    [UnityEngine.SerializeField]
    protected UIAtlas _backgroundAtlas;

    protected MiniGameCutin _miniGameCutin = null;

    public MiniGameController minigameController
    {
        get { return _eventController; }
    }
    /// <summary>
    /// Stops Play from preparing a second time. Format resets it.
    /// </summary>
    private bool _isAnimationPrepared = false;
    protected SceneParam _sceneParam = null;
    protected MiniGameController.OnCompleteDelegate _onComplete = null;

    override public void InitWithParam(object sceneParam)
    {
        _sceneParam = (SceneParam)sceneParam;
        _isAnimationPrepared = false;
        // These handlers are removed in Format, so each InitWithParam needs a matching Format, or
        // the handlers stay attached.
        Beltelio.Singleton<ApplicationManager>.Instance.onSyncTimeSuccess += OnSyncTimeSuccess;
        Beltelio.Singleton<ApplicationManager>.Instance.onPause += this.OnPause;
        base.InitWithParam(sceneParam);
    }

    /// <summary>
    /// Filled by the load steps in InitAsync. They are applied to the serialized atlases only in
    /// the task's finish handler.
    /// </summary>
    private UIAtlas _replaceBackgroundAtlas;
    private UIAtlas _replaceRaidIconAtlas;
    private System.Collections.Generic.List<UnityEngine.GameObject> _raidFacePrefabs;

    public override void InitAsync(System.Action onComplete)
    {
        MiniGameState state = MiniGameHelper.GetMiniGameState();

        var backgroundId = state.miniGame.backgroundId;
        // Set whenever a load step is added. If none is added, the task is never started and the
        // base InitAsync runs directly.
        bool isLoad = false;

        Task<System.Object> task = new Task<System.Object>();

        switch (state.miniGame.eventType)
        {
            case EventType.Duel:
            case EventType.Raid:
            case EventType.Corps:
                // Knock-type mini games load no raid assets.
                if (state.miniGame.miniGameType != MinigameType.Knock)
                {
                    isLoad = true;
                    AddTaskLoadRaidAssetBundles(task, state.miniGame.characterId);
                }
                break;
            case EventType.TeamShowdown:
                // Only an NPC rival in TeamShowdown uses raid assets. A player rival gets rendered
                // avatar faces further down.
                if (state.miniGame.isUsingNpcId)
                {
                    AddTaskLoadRaidAssetBundles(task, state.miniGame.characterId);
                    isLoad = true;
                }
                break;
        }
        // Cleared first so that a background from an earlier run does not carry over when
        // backgroundId is 0.
        _replaceBackgroundAtlas = null;
        _backgroundAtlas.replacement = null;
        if (backgroundId != 0)
        {
            isLoad = true;
            task.Add((callbacks, lastResult) =>
            {
                AssetInfo info = AssetInfo.FromMinigameBackground(backgroundId);
                this.GetContext().BeginLoad<UIAtlas>(info.AssetBundleName, info.AssetName).ContinueWith(
                    op =>
                    {
                        // A load that returns null finishes the step with a
                        // ClientCantLoadAssetBundle error instead of success.
                        if (op.Result != null)
                        {
                            this._replaceBackgroundAtlas = op.Result;
                            callbacks.onFinish(Metadata.CreateSuccess());
                        }
                        else
                        {
                            Metadata metadata = Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle);
                            callbacks.onFinish(metadata);
                        }
                    }
                );
            });
        }

        // A player rival in TeamShowdown needs a rendered face atlas. In every other case the
        // controller's face atlas is cleared.
        if (state.miniGame.IsTeamShowdown() && !state.miniGame.isUsingNpcId)
        {
            isLoad = true;
            task.Add((callbacks, lastResult) =>
            {
                this.DoLoadAvatar(state.miniGame.rivalAnimationData, () =>
                {
                    callbacks.onFinish(Metadata.CreateSuccess());
                });
            });
        }
        else
        {
            _eventController.avatarFaceAtlas = null;
        }

        task.OnFinish(() =>
        {
            // On failure the base InitAsync still runs, so scene initialization completes, and the
            // error then goes to the system message manager.
            if (task.LastMetadata.isSuccess)
            {
                //背景の差し替え
                _backgroundAtlas.replacement = _replaceBackgroundAtlas;
                switch (state.miniGame.eventType)
                {
                    case EventType.Duel:
                    case EventType.Raid:
                    case EventType.Corps:
                        {
                            // These conditions mirror the ones that queued the raid icon load, so
                            // the replacement is set only where a load was requested.
                            _raidIconAtlas.replacement = _replaceRaidIconAtlas;
                        }
                        break;
                    case EventType.TeamShowdown:
                        if (state.miniGame.isUsingNpcId)
                        {
                            _raidIconAtlas.replacement = _replaceRaidIconAtlas;
                        }
                        break;
                }
                base.InitAsync(onComplete);
            }
            else
            {
                base.InitAsync(onComplete);
                Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(task.LastMetadata);
            }
        });

        if (isLoad)
        {
            task.Start();
        }
        else
        {
            base.InitAsync(onComplete);
        }
    }

    /// <summary>
    /// Queues the raid asset loads. The icon atlas is always loaded. The three face prefabs (Miss,
    /// Good, Excellent) are loaded only when a boss appears. For Corps that requires a non-null
    /// enemy for which IsBoss is true, and other event types always count as a boss.
    /// </summary>
    private void AddTaskLoadRaidAssetBundles(Task<System.Object> task, int raidId)
    {
        System.Collections.Generic.List<RaidFaceType> faceTypes = new System.Collections.Generic.List<RaidFaceType>()
        {
            RaidFaceType.Miss, RaidFaceType.Good, RaidFaceType.Excellent
        };

        MiniGameState state = MiniGameHelper.GetMiniGameState();
        bool isBossAppear = true;
        bool isCorps = state.miniGame.IsCorps();
        if (isCorps)
        {
            CorpsInfo corpsInfo = (CorpsInfo)state.miniGame;
            isBossAppear = (corpsInfo.teamCorpsRaidEnemy != null && corpsInfo.teamCorpsRaidEnemy.IsBoss());
        }

        if (isBossAppear)
        {
            // A new list is made for each load, and each successful face load adds its prefab to
            // it.
            _raidFacePrefabs = new System.Collections.Generic.List<UnityEngine.GameObject>();
            for (int i = 0; i < faceTypes.Count; i++)
            {
                // The face type is copied into a local so that each lambda captures its own value.
                // Lambdas capturing the shared loop variable i would all see its final value.
                RaidFaceType faceType = faceTypes[i];
                task.Add((callbacks, lastResult) =>
                {
                    AssetInfo info = AssetInfo.FromRaidFace(raidId, faceType);
                    this.GetContext().BeginLoad<UnityEngine.GameObject>(info.AssetBundleName, info.AssetName).ContinueWith(
                        op =>
                        {
                            if (op.Result != null)
                            {
                                this._raidFacePrefabs.Add(op.Result);
                                callbacks.onFinish(Metadata.CreateSuccess());
                            }
                            else
                            {
                                Metadata metadata = Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle);
                                callbacks.onFinish(metadata);
                            }
                        }
                    );
                });
            }
        }

        //レイドアイコンアトラス
        task.Add((callbacks, lastResult) =>
        {
            AssetInfo info = AssetInfo.FromRaidFaceIcon(raidId);
            this.GetContext().BeginLoad<UIAtlas>(info.AssetBundleName, info.AssetName).ContinueWith(
                op =>
                {
                    if (op.Result != null)
                    {
                        this._replaceRaidIconAtlas = op.Result;
                        callbacks.onFinish(Metadata.CreateSuccess());
                    }
                    else
                    {
                        Metadata metadata = Metadata.CreateError(ErrorData.ErrorId.ClientCantLoadAssetBundle);
                        callbacks.onFinish(metadata);
                    }
                }
            );
        });
    }

    /// <summary>
    /// The face prefabs go to the cut-in only when all three loaded. Otherwise the cut-in keeps its
    /// own setup.
    /// </summary>
    protected virtual void SetupPrefab()
    {
        MiniGameUIScene miniGameUI = Beltelio.Singleton<SceneManager>.Instance.GetScene<MiniGameUIScene>();
        _miniGameCutin = miniGameUI.common.GetCutinObject();
        if (this._raidFacePrefabs != null && this._raidFacePrefabs.Count == 3)
        {
            _miniGameCutin.SetupRaidPrefabs(this._raidFacePrefabs[0], this._raidFacePrefabs[1], this._raidFacePrefabs[2]);
        }
    }

    /// <summary>
    /// Wires the UI scene's camera, cut-in and UI controllers into the event controller. It routes
    /// the controller's completion through Complete, which then calls the caller's original
    /// callback.
    /// </summary>
    protected virtual void PrepareAnimation(OnComplete onComplete)
    {
        MiniGameUIScene eventUI = Beltelio.Singleton<SceneManager>.Instance.GetScene<MiniGameUIScene>();
        this._eventController.cameraController = eventUI.cameraController;
        this._eventController.cutinController = eventUI.cutinController;
        this._eventController.uiController.SetUIControllers(eventUI);
        // The original callback must be saved before it is overwritten, because Complete calls it
        // from _onComplete.
        this._onComplete = _sceneParam.onComplete;
        this._sceneParam.onComplete = this.Complete;
        this._eventController.Setup(_sceneParam, () =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        });
        this._isAnimationPrepared = true;
    }

    /// <summary>
    /// The order matters: cut-in prefabs first, then controller wiring, then the start of play.
    /// </summary>
    public override void StartScene()
    {
        base.StartScene();
        this.SetupPrefab();
        this.PrepareAnimation(null);
        this.Play(_sceneParam);
    }

    public void Play(SceneParam param)
    {
        this._sceneParam = param;

        if (!this._isAnimationPrepared)
        {
            this.PrepareAnimation(null);
        }

        if (_sceneParam.controller != null)
        {
            // The caller's stage animation is paused while the mini game runs. Complete restarts
            // it with true.
            _sceneParam.controller.PlayStageAnimation(false);
        }
        MiniGameState state = MiniGameHelper.GetMiniGameState();

        
        // Only when a start story exists is its dialogue passed on to the controller.
        if (state.miniGame.startStory != null)
        {
            _eventController.startStoryData = state.miniGame.startStorySerif;
        }

        if (_sceneParam.playMode == PlayMode.Play)
        {
            _eventController.Play();
        }
        else
        {
            // In End mode play is skipped: the controller is opened and then ended at once.
            _eventController.Open(() =>
            {
                this.End();
            });
        }
    }

    /// <summary>
    /// イベントアニメーション結果表示
    /// </summary>
    virtual public void ShowResult()
    {
        End();
    }

    /// <summary>
    /// Like the start story, the completion dialogue is passed on only when a completion story
    /// exists.
    /// </summary>
    protected void End()
    {
        MiniGameState state = MiniGameHelper.GetMiniGameState();

        if (state.miniGame.completeStory != null)
        {
            _eventController.endStoryData = state.miniGame.completeStorySerif;
        }

        _eventController.End();
    }

    /// <summary>
    /// The practice BGM is restored only for SingleRaid, TeamBattle and HomerunDerby. The caller's
    /// callback is cleared after use, so a second Complete does not run it again.
    /// </summary>
    protected virtual void Complete()
    {
        MiniGameState state = MiniGameHelper.GetMiniGameState();
        switch (state.miniGame.eventMinigameType)
        {
            case EventMinigameType.SingleRaid:
            case EventMinigameType.TeamBattle:
            case EventMinigameType.HomerunDerby:
                Beltelio.Singleton<SoundManager>.Instance.PlayBGM(BgmId.Practice);
                break;
        }

        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }

        if (_sceneParam != null)
        {
            if (_sceneParam.controller != null)
            {
                _sceneParam.controller.PlayStageAnimation(true);
            }
        }
    }

    /// <summary>
    /// Renders a face atlas for one avatar and stores it on the event controller before signalling
    /// completion.
    /// </summary>
    private void DoLoadAvatar(PlayerAvatarAnimationData player, System.Action onComplete)
    {
        System.Collections.Generic.List<PlayerAvatarAnimationData> players = new System.Collections.Generic.List<PlayerAvatarAnimationData>();
        players.Add(player);
        Beltelio.Singleton<RenderManager>.Instance.RenderAvatarFaces(new RenderManager.OnRenderAtlasComplete((atlas) =>
        {
            _eventController.avatarFaceAtlas = atlas;
            if (onComplete != null)
            {
                onComplete();
            }
        }), players);
    }

    /// <summary>
    /// Undoes InitWithParam and clears the pause flag, so the next run starts unpaused and
    /// unprepared.
    /// </summary>
    override public void Format()
    {
        _sceneParam = null;
        this._isAnimationPrepared = false;
        Beltelio.Singleton<ApplicationManager>.Instance.onSyncTimeSuccess -= this.OnSyncTimeSuccess;
        Beltelio.Singleton<ApplicationManager>.Instance.onPause -= this.OnPause;
        this.minigameController.isPausing = false;
        base.Format();
    }

    protected virtual void OnSyncTimeSuccess()
    {
        StartCoroutine(CoOnSyncTimeSuccess());
    }

    /// <summary>
    /// Resuming does not clear the flag. It is cleared only after a successful time sync, in
    /// CoOnSyncTimeSuccess.
    /// </summary>
    protected virtual void OnPause(bool isPause)
    {
        if(isPause)
        {
            this.minigameController.isPausing = true;
        }
    }

    /// <summary>
    /// Waits frame by frame until no system dialog is open, then lets the mini game continue.
    /// </summary>
    protected System.Collections.IEnumerator CoOnSyncTimeSuccess()
    {
        while (Beltelio.Singleton<SystemMessageManager>.Instance.isDialogOpened)
        {
            yield return null;
        }
        this.minigameController.isPausing = false;
    }
}
