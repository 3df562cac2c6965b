/*
 * Drives the meteor event screen. Initialize loads three event-specific UI atlases, Setup draws
 * the starting board, and StartShow resumes any boss or interrupted shot before it opens input. A
 * tap reaches Shot, which checks the event term, open dialogs, reentry and the shot gates. It then
 * uses a held chance chip, refills one from inventory through CoRefillChance and CoChanceUse, or
 * fires a plain shot in CoExecuteShot; with no balls left it opens the refill window instead. The
 * _canShot and _isRunningShotRoutine flags and the state's gameState keep these paths from
 * overlapping, while a once-per-second RepeatCheck refreshes the view or polls the server.
 */
using UnityEngine;
using System;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using Beltelio.Scene;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using Const = Obtero.Const;

/// <summary>
/// Owns input gating, the polling timer and the ball refill flow for the meteor scene. Initialize
/// hands this instance to both controllers through their Setup calls, and it must run first because
/// every later method reads _state.
/// </summary>
public class MeteorController : BaseScript
{
    [SerializeField] private MeteorUIController _uiController;
    [SerializeField] private MeteorGameController _gameController;
    [SerializeField] private MeteorEffectChanceTimeFire _chanceEffect;
    // The hold-to-fire button the scene file held, firing Shot here.
    [SerializeField] private MeteorShotButton _shotButton;

    /// <summary>
    /// Scale tweens that PlayEmptyAlert restarts when the ball count reaches zero and
    /// StopEmptyAlert freezes at their start scale after a refill.
    /// </summary>
    [SerializeField] private TweenScale[] _emptyAlerts;
    /// <summary>
    /// Tap guide animation that Update shows after the idle countdown runs out and HideControlGuide
    /// hides again.
    /// </summary>
    [SerializeField] private Animation _controlGuide;
    /// <summary>
    /// Initialize replaces these serialized atlases with the ones loaded for the current event id.
    /// </summary>
    [SerializeField] private UIAtlas _itemAtlas;
    [SerializeField] private UIAtlas _bossAtlas;
    [SerializeField] private UIAtlas _bossGlowAtlas;

    /// <summary>
    /// When this timer has run out, the next RepeatCheck asks the server for fresh info. Most paths
    /// restart it with _state.pollingTimeInterval.
    /// </summary>
    private RealtimeIntervalTimer _pollingTimer = new RealtimeIntervalTimer();
    /// <summary>
    /// Seconds left on the polling timer, recorded by Pause.
    /// </summary>
    private float _remainPollingInterval;
    /// <summary>
    /// Countdown in seconds before the control guide appears. HideControlGuide resets it on each
    /// tap, and Update resets it whenever the game is not in default status.
    /// </summary>
    private float _controlGuideDisplayRemainTime = MeteorConst.ControlGuideDisplayRemainTime;

    private MeteorState _state;
    /// <summary>
    /// Main gate for Shot. It is cleared while a shot, a chance refill or the refill window is in
    /// progress, and set again when that work finishes or fails.
    /// </summary>
    private Boolean _canShot = true;
    /// <summary>
    /// True while the game controller's shot routine runs, including a shot replayed from saved
    /// status, so IsCanShot refuses new taps.
    /// </summary>
    private Boolean _isRunningShotRoutine;
    /// <summary>
    /// Drops further refill selections until the server answers the current one.
    /// </summary>
    private Boolean _isRefilling;

    public event CompleteDelegate onRecoveryPhysical;
    public MeteorUIController uiController { get { return _uiController; } }
    public MeteorGameController gameController { get { return _gameController; } }
    public UIAtlas itemAtlas { get { return _itemAtlas; } }
    public UIAtlas bossAtlas { get { return _bossAtlas; } }
    public UIAtlas bossGlowAtlas { get { return _bossGlowAtlas; } }
    /// <summary>
    /// When true, IsCanShot and IsUpdateInfo both return false.
    /// </summary>
    public Boolean isQuitingScene { set; get; }

    public delegate void CompleteDelegate();

    public override void Awake()
    {
        base.Awake();
        // as the prefab held them: the UI and game controllers with their gauges and items, deeper than the placeholders reach
        _uiController = FromPrefab(_uiController);
        _gameController = FromPrefab(_gameController);
        // as the scene file wired: the button that swaps the UI's side
        WireTaps("OnTapSwapUI");
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize(CompleteDelegate onComplete)
    {
        // Takes the shared state object that the rest of the class reads and writes.
        _state = MeteorLogic.GetState();
        // GamePlay keeps IsCanShot and IsUpdateInfo false until StartShowInternal sets the state
        // to None.
        _state.gameState = EventStageState.GameState.GamePlay;

        // 各コントローラのセットアップ
        _uiController.Setup(this);
        _gameController.Setup(this);
        _controlGuide.gameObject.SetActive(false);

        // The three atlas loads are queued on one task, and OnFinish reads its LastMetadata to
        // choose between the success and error paths.
        var task = new Task<object>();

        // All three loads report this one error id, so any failed bundle produces the same
        // asset-bundle error.
        ErrorData.ErrorId abErrorId = ErrorData.ErrorId.ClientCantLoadAssetBundle;

        task.Add((callbacks, lastResult) =>
        {
            AssetInfo info = AssetInfo.GetMeteorItemAtlasInfo(_state.eventId.Value);
            this.GetContext()
                .BeginLoad<UIAtlas>(info.AssetBundleName, info.AssetName)
                .ContinueWith(op =>
                {
                    // Tests the loaded asset with Unity's object-to-bool conversion, which is
                    // false for a null or destroyed object.
                    if (op.Result)
                    {
                        _itemAtlas = op.Result;
                        callbacks.onFinish(Metadata.CreateSuccess());
                    }
                    else
                    {
                        callbacks.onFinish(Metadata.CreateError(abErrorId));
                    }
                });
        });

        task.Add((callbacks, lastResult) =>
        {
            AssetInfo info = AssetInfo.GetMeteorItemBossAtlasInfo(_state.eventId.Value);
            this.GetContext()
                .BeginLoad<UIAtlas>(info.AssetBundleName, info.AssetName)
                .ContinueWith(op =>
                {
                    if (op.Result)
                    {
                        _bossAtlas = op.Result;
                        callbacks.onFinish(Metadata.CreateSuccess());
                    }
                    else
                    {
                        callbacks.onFinish(Metadata.CreateError(abErrorId));
                    }
                });
        });

        task.Add((callbacks, lastResult) =>
        {
            AssetInfo info = AssetInfo.GetMeteorItemBossAddtiveAtlasInfo(_state.eventId.Value);
            this.GetContext()
                .BeginLoad<UIAtlas>(info.AssetBundleName, info.AssetName)
                .ContinueWith(op =>
                {
                    if (op.Result)
                    {
                        _bossGlowAtlas = op.Result;
                        callbacks.onFinish(Metadata.CreateSuccess());
                    }
                    else
                    {
                        callbacks.onFinish(Metadata.CreateError(abErrorId));
                    }
                });
        });

        // onComplete runs on both paths so the caller is not left waiting. On failure, the scene
        // load is then cancelled and the error is shown.
        task.OnFinish(() =>
        {
            if (task.LastMetadata.isSuccess)
            {
                if (onComplete != null) onComplete();
            }
            else
            {
                if (onComplete != null) onComplete();
                SceneManager.Instance.CancelLoading(null);
                SystemMessageManager.Instance.HandleError(task.LastMetadata);
            }
        });

        task.Start();
    }

    /// <summary>
    /// Setup
    /// </summary>
    public void Setup()
    {
        // With no active boss and bricks still on the board, the meteors are drawn without
        // animation; otherwise the drops are shown.
        MeteorInfo meteorInfo = _state.meteorInfo;

        if (meteorInfo.boss.userBoss == null
            && meteorInfo.currentBricks.Count > 0)
        {
            Debug.Log("Show Meteors");
            _gameController.ShowMeteor(false, null);
        }
        else
        {
            _gameController.ShowDrops();
        }

        // チャンス(青黒TeeBall)セットアップ
        _gameController.ChangeTeeBall(meteorInfo.chanceCount > 0);

        // アバター
        _gameController.ShowAvatar();

        // 背景のセットアップ
        _gameController.UpdateBackgroundSky(_state.teamEventFever.level);

        // テイの見た目の切り替え&タップの無効化
        if (meteorInfo.ballCount <= 0)
        {
            _gameController.SetActiveTeeBall(false);
            PlayEmptyAlert();
        }

        PlayBGM();
    }

    /// <summary>
    /// 動作開始
    /// </summary>
    public void StartShow(CompleteDelegate onComplete)
    {
        // The polling countdown starts here, before any resume animation has finished.
        _pollingTimer.Start(_state.pollingTimeInterval);

        MeteorInfo meteorInfo = _state.meteorInfo;

        // An active boss resumes first. An empty board is refilled with an animation from the
        // supply bricks. Otherwise the game resumes at once.
        if (meteorInfo.boss.userBoss != null)
        {
            _gameController.ResumeBoss(() => ResumeAction(onComplete));
        }
        else if (meteorInfo.currentBricks.Count <= 0)
        {
            // With neither current nor supply bricks, the state is flagged for reentry, resume
            // data is deleted and the scene is left; onComplete still runs so the caller can
            // continue.
            if (meteorInfo.supplyBricks.Count <= 0)
            {
                Debug.LogError("於Init發生錯誤，沒有被補充到");
                _state.reentryRequired = true;
                MeteorLogic.DeleteResumeData(null);
                MeteorLogic.BackScene();
                onComplete();
                return;
            }
            Debug.Log("Show Meteors with Animation");
            _gameController.ShowMeteor(true, () => ResumeAction(onComplete));
        }
        else
        {
            ResumeAction(onComplete);
        }
    }

    public void ResumeAction(CompleteDelegate onComplete)
    {
        // Input is opened (gameState None) and RepeatCheck is scheduled before the boss check
        // runs.
        StartShowInternal();

        // 開始時点でボスに入っていて、レジュームが必要かチェック
        _gameController.CheckAndEscapeBoss(() =>
        {
            // A Shot_ status means an earlier shot stopped partway through. It is replayed with a
            // zero direction, and _isRunningShotRoutine is held so that taps are refused until the
            // replay ends.
            switch (_state.meteorInfo.meteorGameStatus)
            {
                case MeteorInfo.MeteorGameStatus.Default:
                case MeteorInfo.MeteorGameStatus.BossDefault:
                    break;

                case MeteorInfo.MeteorGameStatus.Shot_DecideTarget:
                case MeteorInfo.MeteorGameStatus.Shot_Damaged:
                case MeteorInfo.MeteorGameStatus.Shot_Appearanced:
                case MeteorInfo.MeteorGameStatus.Shot_Bosslot:
                    _isRunningShotRoutine = true;
                    _gameController.Shot(Vector3.zero, () =>
                    {
                        _isRunningShotRoutine = false;
                        if (IsUpdateInfo())
                        {
                            MeteorLogic.CheckRequiredClientData();
                        }
                    });
                    break;
            }
            // onComplete runs right after the switch and does not wait for a replayed shot to
            // finish.
            if (onComplete != null) onComplete();
        });
    }

    private void StartShowInternal()
    {
        _state.gameState = EventStageState.GameState.None;

        // 定期実行のスタート
        CancelInvoke("RepeatCheck");
        // The first call comes after one second and then one every second. The CancelInvoke before
        // it keeps a second ResumeAction from stacking a duplicate schedule.
        InvokeRepeating("RepeatCheck", 1f, 1f);
    }

    public Boolean IsCanShot()
    {
        // Only checks the gates. Unlike Shot, it does not clear _canShot and raises no errors.
        if (IsDestroiedObject(this) || SceneManager.Instance.isChanging ) return false;

        if (_state.gameState != EventStageState.GameState.None) return false;
        if (!_canShot) return false;

        MeteorInfo meteorInfo = _state.meteorInfo;
        if (!meteorInfo.IsGameStatusDefault()) return false;

        if (!_gameController.IsEnableShot()) return false;
        if (_isRunningShotRoutine) return false;

        if (isQuitingScene) return false;
        return true ;
    }

    /// <summary>
    /// 隕石ゲーム中にした時に呼ばれます
    /// </summary>
    public void Shot(Vector3 tapDirection)
    {
        // Taps during teardown or a scene change are ignored without touching any flags.
        if (IsDestroiedObject(this) || SceneManager.Instance.isChanging ) return ;

        // 複数回同時に呼ばれるのを防止
        if (!_canShot) return;

        EventLargeData eventData = _state.GetEventData ();

        // Missing event data, or a term that is not Open, disables shooting for the rest of the
        // scene. An Epilogue term does this silently; every other case reports EventOutOfDate.
        if (eventData == null) {

            _canShot = false ;

            HandleError (Metadata.CreateError (ErrorData.ErrorId.EventOutOfDate));

            return ;
        }

        EventTermLargeData termData = eventData.term;

        if (termData == null || termData.termType != EventTermLargeData.TermType.Open) {

            _canShot = false ;

            if( termData == null || termData.termType != EventTermLargeData.TermType.Epilogue )
                HandleError (Metadata.CreateError (ErrorData.ErrorId.EventOutOfDate));

            return ;
        }

        // Returns before _canShot is touched, so the same tap can succeed once the dialog closes.
        if( SystemMessageManager.Instance.isDialogOpened )
            return ;

        MeteorInfo meteorInfo = _state.meteorInfo;

        // 初回のみスタート、上しかささない
        HideControlGuide();

        // 隕石ゲーム中のみ  だだし、ボスは除く
        if( !meteorInfo.IsGameStatusDefault () ) return ;

        // Once reentry is required, shooting stays off and the scene is left instead.
        if (_state.reentryRequired)
        {
            Debug.Log("Can't Shot reentryRequired");
            _canShot = false;
            MeteorLogic.BackScene();
            return;
        }

        if( !IsCanShot () )
            return ;

        // 塊データ更新リクエスト時
        if (MeteorLogic.CheckRequiredClientData()) return;

        // The gate is taken before any asynchronous work, so repeated taps stop at the !_canShot
        // check above.
        _canShot = false;

        Boolean isCritical = false;
        Nullable<Single> ratio = null;
        if (meteorInfo.eventItemData != null) ratio = meteorInfo.eventItemData.criticalRatio;
        // The nullable comparison is false when ratio is null. Example: with a criticalRatio of
        // 0.2, about one shot in five is marked critical.
        if (ratio != null) isCritical = UnityEngine.Random.Range(0f, 1f) < ratio;

        // Tee Ball 100%
        if (meteorInfo.ballCount > 0)
        {
            if (meteorInfo.chanceCount > 0)
            {
                // チャンスチップ持ち
                // チャンスチップを使ってショット
                ExecuteShot(tapDirection, true, isCritical);
            }
            else
            {
                // チャンスチップなし
                // チャンスチップが所持数0でない場合はそのまま
                List<ItemData> itemList = MasterDataManager.GetItemsByType ( ItemBase.ItemType.EventItem );
                // The first EventItem in master data counts as the chance chip. If the player
                // holds one, the coroutine refills and uses it, and _canShot stays false until
                // that coroutine or its failure path reopens it.
                if( itemList != null && itemList.Count > 0 )
                {
                    ItemData dat = itemList[0];
                    int hasChanceBall = MyUserData.Instance.GetItemHavingAmount ( dat.id );
                    if( hasChanceBall > 0 )
                    {
                        // チャンスチップをショット時に補充、使用
                        StartCoroutine(CoRefillChance(tapDirection, isCritical));
                        return;
                    }
                }

                // 24002 TeeBall Error の場合、補充されてしまうのでそのままショットさせる
                ExecuteShot(tapDirection, false, isCritical);
            }
        }
        else
        {
            // テイボール 0 補充
            OnTapRefillBall();
        }
    }

    /// <summary>
    /// Waits one frame at a time until no other request is in flight, then asks the server to
    /// refill a chance chip.
    /// </summary>
    private IEnumerator CoRefillChance(Vector3 tapDirection, Boolean isCritical)
    {
        while (_state.isConnecting)
        {
            yield return 0;
        }
        // チャンスチップを補充してアニメを呼ばないと正しくポイントが計算できないので
        Int64 beforePoint = _state.meteorInfo.GetTotalPoint(Const.EventPointType.BP);
        // On success, the collect animation runs from the points captured before the request, and
        // then the chance effect and shot follow.
        MeteorLogic.RefillChance(_state.eventId.Value,
            () =>
            {
                _gameController.PlayCollectAnimation(beforePoint, false, _state.meteorInfo.destroyedMks, false);
                StartCoroutine(CoChanceUse(tapDirection, isCritical));
            },
            (meta) =>
            {
                // For this error, all drops are collected and Shot is entered again with the gate
                // open. The new pass rereads chanceCount and inventory to choose its path.
                if (meta.error != null
                    && meta.error.errorId == ErrorData.ErrorId.MeteorInvalidChanceBallNum)
                {
                    _gameController.CollectAllDrops(() =>
                    {
                        // チャンスチップが所持数0なのでわざとリトライを行わせるように
                        _canShot = true;
                        Shot(tapDirection);
                    });
                    return;
                }
                // Any other error reopens shooting and goes through HandleError.
                _canShot = true;
                HandleError(meta);
            });
    }

    private IEnumerator CoChanceUse(Vector3 tapDirection, Boolean isCritical)
    {
        // Plays the tail, switches the tee ball to its chance look, and then plays the burst,
        // waiting for each step in turn.
        _chanceEffect.gameObject.SetActive(true);
        yield return _chanceEffect.FireTail();
        _gameController.ChangeTeeBall(true);
        yield return _chanceEffect.FireBurst();
        // The gate is opened so that IsCanShot can pass, and it is taken again only if the shot
        // really fires. If a gate fails, the shot is dropped and input stays open.
        _canShot = true;
        if (IsCanShot())
        {
            _canShot = false;
            ExecuteShot(tapDirection, true, isCritical);
        }
        else
        {
            _canShot = true;
        }

        // The effect is hidden and reset on both branches.
        _chanceEffect.gameObject.SetActive(false);
        _chanceEffect.Reset();
    }

    private void ExecuteShot(Vector3 tapDirection, Boolean isUseChance, Boolean isCritical)
    {
        StartCoroutine(CoExecuteShot(tapDirection, isUseChance, isCritical));
    }

    private IEnumerator CoExecuteShot(Vector3 tapDirection, Boolean isUseChance, Boolean isCritical)
    {
        if (_gameController.IsEnableShot())
        {
            _state.nextEnterWithSync = false;
            MeteorInfo meteorInfo = _state.meteorInfo;
            // Shot status, the payload describing this shot, is filled and the ball spent only
            // while the game is in default status.
            if (meteorInfo.IsGameStatusDefault())
            {
                // 通信設定
                meteorInfo.shotStatus.Clear();
                meteorInfo.shotStatus.isUseChance = isUseChance;
                meteorInfo.shotStatus.isCritical = isCritical;
                meteorInfo.shotStatus.isInUserFever = meteorInfo.isStartedFever;
                if (_state.teamEventCheer != null && _state.teamEventCheer.IsEnable())
                    meteorInfo.shotStatus.cheerRatio = (Int32)_state.teamEventCheer.ratio;
                else
                    meteorInfo.shotStatus.cheerRatio = null;

                Single itemRatio = meteorInfo.itemRatio;
                // The item ratio is sent only as a boost. Example: 1.5 is sent, while 1.0 or below
                // becomes null.
                if (itemRatio > 1.0f)
                {
                    meteorInfo.shotStatus.itemRatio = itemRatio;
                }
                else
                {
                    meteorInfo.shotStatus.itemRatio = null;
                }

                meteorInfo.shotStatus.friendNum = _state.friendNum;
                // テイボールの数を減らしておく
                if (isUseChance)
                    meteorInfo.chanceCount--;

                // The ball is spent locally, and the gauge shows the drop at once, before the
                // controller's shot routine runs.
                meteorInfo.SubstractBall(1);

                _uiController.ballCount.HitValue(-1);
            }

            _isRunningShotRoutine = true;
            // Waits until the game controller's shot routine has finished before updating the tee
            // ball visuals.
            yield return _gameController.Shot(tapDirection, () =>
            {
                _isRunningShotRoutine = false;
            });

            // 残りチャンスチップが0になっていたら色を戻す
            if (meteorInfo.chanceCount <= 0)
            {
                _gameController.ChangeTeeBall(false);
            }

            // テイの見た目の切り替え&タップの無効化
            if (meteorInfo.ballCount <= 0)
            {
                _gameController.SetActiveTeeBall(false);
                PlayEmptyAlert();
            }

            // Input reopens only after the post-shot visuals are updated.
            _canShot = true;

            if (IsUpdateInfo()) // チェックを挟む
            {
                MeteorLogic.CheckRequiredClientData();
            }
        }
    }


    public void OnTapSwapUI()
    {
        // The side flag lives on the shared state, and both controllers redraw for it.
        _state.isRightPositionUI = !_state.isRightPositionUI;
        _uiController.SwapUI();
        _gameController.SwapUI();
    }
    public void OnTapRefillBall()
    {
        OpenRefillWindow();
    }

    private void OpenRefillWindow()
    {
        // Animating and a closed gate block shooting and RepeatCheck's refresh. The shield covers
        // the field, and polling pauses until OnCloseWindow.
        _state.gameState = EventStageState.GameState.Animating;
        _canShot = false;
        _gameController.colorShield.SetActive(true);

        Pause();

        MeteorLogic.OpenRefillWindow(OnSelectRefillId, OnCloseWindow);
    }

    public void OnSelectRefillId(Int32 refillBallId)
    {
        // A positive id is a real selection; other values fall through and do nothing.
        if (_isRefilling) return;

        // IDが-1で来たらウィンドウ閉じただけ
        if (refillBallId > 0)
        {
            _isRefilling = true;
            MeteorRefillBallData refillBallData = MasterDataManager.GetMeteorRefillBall(refillBallId);

            // Example: a pack of 10 with 95 balls held and a maximum of 100 gives 105 > 100, so an
            // error dialog opens and nothing is sent.
            if (refillBallData.amount + _state.meteorInfo.ballCount > _state.meteorInfo.maxBallCount)
            {
                string title = Localization.instance.Get("meteor_ball_over_error_title");
                string body = Localization.instance.Get("meteor_ball_over_error_body");
                SystemMessageManager.Instance.OpenDialog(
                    title, body,
                    SystemMessageManager.DialogButtonType.Ok,
                    null, SeId.Button,
                    SystemMessageManager.DialogButtonType.None,
                    null, SeId.Button, null, null);
                _isRefilling = false;
                return;
            }

            // If physical is short, listeners of onRecoveryPhysical are notified and no request is
            // sent.
            if (MyUserData.Instance.physical < refillBallData.needPhysical)
            {
                if (onRecoveryPhysical != null) onRecoveryPhysical();
                _isRefilling = false;
                return;
            }

            MeteorState state = MeteorLogic.GetState();
            // Points before the request let the collect animation show the gain, and the endpoint
            // depends on whether the boss meteor has appeared.
            Int64 beforePoint = state.meteorInfo.GetTotalPoint(Const.EventPointType.BP);
            if (MeteorLogic.IsBossMeteorAppeared())
            {
                MeteorLogic.MeteorBossRefillBall(
                    refillBallId,
                    (diff) => OnSuccessRefillBall(diff, beforePoint, refillBallId),
                    OnFailureRefillBall);
            }
            else
            {
                MeteorLogic.RefillBall(
                    refillBallId,
                    (diff) => OnSuccessRefillBall(diff, beforePoint, refillBallId),
                    OnFailureRefillBall);
            }
        }
    }

    /// <summary>
    /// Raises the gauge by the server's diff, updates the refill window if it is open, and
    /// re-enables the tee ball. Shooting stays blocked until OnCloseWindow runs.
    /// </summary>
    private void OnSuccessRefillBall(Int32 diff, Int64 beforePoint, Int32 refillBallId)
    {
        _gameController.PlayCollectAnimation(beforePoint, false, MeteorLogic.GetState().meteorInfo.destroyedMks, false);
        _uiController.ballCount.HitValue(diff);
        _uiController.UpdatePhysical();
        MeteorRefillBallWindow window = SceneManager.Instance.GetScene<MeteorRefillBallWindow>();
        if (window != null)
        {
            window.RefillBall(diff);
            window.UpdatePhysical();
        }
        _gameController.SetActiveTeeBall(true);
        StopEmptyAlert();
        HideControlGuide();

        MeteorRefillBallData refillBallData = MasterDataManager.GetMeteorRefillBall(refillBallId);
        MeteorLogic.OpenRefillBallSuccessDialog(refillBallData);
        _isRefilling = false;
    }

    private void OnFailureRefillBall(Metadata meta)
    {
        ErrorData.ErrorId errorId = meta.error.errorId;
        // Invalid-refill errors for normal and cheer refills show the server's message in a
        // dialog. Other errors go to HandleError, and _isRefilling is cleared on both paths.
        if (errorId == ErrorData.ErrorId.MeteorInvalidRefillBallNormal
            || errorId == ErrorData.ErrorId.MeteorInvalidRefillBallCheer)
        {
            InvalidRefillBall(meta.error.message);
            _isRefilling = false;
            return;
        }

        HandleError(meta);
        _isRefilling = false;
    }

    private void InvalidRefillBall(String message)
    {
        // Pressing OK refreshes info with a loading indicator and then updates the cheer shown in
        // the refill window if it is open.
        SystemMessageManager.Instance.OpenDialog(
            Localization.instance.Get("error_title"),
            message,
            SystemMessageManager.DialogButtonType.Ok,
            () => UpdateInfo(true, () =>
            {
                MeteorRefillBallWindow window = SceneManager.Instance.GetScene<MeteorRefillBallWindow>();
                if (window != null)
                {
                    window.UpdateUniqueCheer();
                }
            }),
            SeId.Button,
            SystemMessageManager.DialogButtonType.None, null, SeId.Button, null, null);
    }

    /// <summary>
    /// チュートリアルのタップガイドを消します。
    /// 
    /// UpperLayerのタップにより非表示にする
    /// </summary>
    private void HideControlGuide()
    {
        // Each tap restarts the idle countdown in full.
        _controlGuideDisplayRemainTime = MeteorConst.ControlGuideDisplayRemainTime;

        if (_controlGuide.gameObject.activeSelf)
        {
            _controlGuide.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Raises the update event.
    /// </summary>
    private void Update()
    {
        if (_state != null)
        {
            MeteorInfo meteorInfo = _state.meteorInfo;
            // The countdown runs only while balls remain, the guide is hidden and the event term
            // is Open. Once shown, the guide stays up because activeSelf skips this block.
            if (meteorInfo != null
                && meteorInfo.ballCount > 0
                && !_controlGuide.gameObject.activeSelf)
            {
                {
                    EventLargeData eventData = _state.GetEventData();
                    if (eventData == null)
                    {
                        return;
                    }

                    if (eventData.term == null || eventData.term.termType != EventTermLargeData.TermType.Open)
                    {
                        return;
                    }
                }

                if (meteorInfo.IsGameStatusDefault())
                {
                    // この処理が走っている間は、隕石ゲームを進行させないので、
                    //  一度条件とおった後は表示を維持し、続ける（再開時以外はここにこない）
                    _controlGuideDisplayRemainTime -= Time.deltaTime;

                    // Example: with a remaining time of 5, the guide appears after about five
                    // seconds of default status without a tap.
                    if (_controlGuideDisplayRemainTime < 0)
                    {
                        _controlGuide.gameObject.SetActive(true);
                        _controlGuide.Play();
                    }
                }
                else
                {
                    _controlGuideDisplayRemainTime = MeteorConst.ControlGuideDisplayRemainTime;
                }
            }
        }
    }

    private void PlayEmptyAlert()
    {
        foreach (TweenScale t in _emptyAlerts)
        {
            // Each tween is reset to its start scale before playing, so it starts over even if it
            // already ran.
            t.Reset();
            t.enabled = true;
            t.transform.localScale = t.from;
            t.PlayForward();
        }
    }

    public void StopEmptyAlert()
    {
        foreach (TweenScale t in _emptyAlerts)
        {
            t.enabled = false;
            t.transform.localScale = t.from;
            t.Reset();
        }
    }

    /// <summary>
    /// 補充ウィンドウを閉じたときのコールバック
    /// </summary>
    private void OnCloseWindow()
    {
        // Undoes OpenRefillWindow and restarts polling.
        _canShot = true;
        _gameController.colorShield.SetActive(false);
        _state.gameState = EventStageState.GameState.None;
        Resume();
    }

    /// <summary>
    /// Same gates as IsCanShot except the controller's IsEnableShot and _isRunningShotRoutine
    /// checks.
    /// </summary>
    private Boolean IsUpdateInfo()
    {
        if (IsDestroiedObject(this) || SceneManager.Instance.isChanging) return false;
        if (_state.gameState != EventStageState.GameState.None) return false;
        if (!_state.meteorInfo.IsGameStatusDefault()) return false;
        if (!_canShot) return false;

        if (isQuitingScene) return false;
        return true;
    }

    /// <summary>
    /// 定期実行
    /// </summary>
    private void RepeatCheck()
    {
        // While blocked, the timer restarts every second, so a poll happens only after a full
        // interval of unblocked seconds.
        if (!IsUpdateInfo())
        {
            if (_pollingTimer != null) _pollingTimer.Start(_state.pollingTimeInterval);
            return;
        }

        // When no poll is due, only the local view is refreshed.
        if (!CheckPolling())
        {
            _gameController.UpdateInfo();
        }
    }

    private Boolean CheckPolling()
    {
        // Returns false when the timer has not run out or application logic is busy, and
        // RepeatCheck then refreshes locally.
        if (!_pollingTimer.CheckEnded() ||
            Obtero.Logic.ApplicationLogic.Instance.isDuringExecution) return false;
        Debug.Log("check polling");
        UpdateInfo(false, OnUpdateInfo);
        return true;
    }

    private void UpdateInfo(Boolean showLoading, CompleteDelegate onComplete)
    {
        // Stopping the timer keeps RepeatCheck from sending a second request. If a request is
        // already in flight, the timer is restarted and this one is skipped.
        _pollingTimer.Stop();
        if (_state.isConnecting)
        {
            _pollingTimer.Start(_state.pollingTimeInterval);
            return;
        }

        // Points before the request feed the collect animation on success.
        Int64 beforePoint = _state.meteorInfo.GetTotalPoint(Const.EventPointType.BP);
        MeteorLogic.UpdateInfo(showLoading,
            () =>
            {
                _gameController.PlayCollectAnimation(beforePoint, false, _state.meteorInfo.destroyedMks, false);
                UpdateInfoSuccess(onComplete);
            },
            (meta) => { UpdateInfoFailure(meta); });
    }

    private void UpdateInfoSuccess(CompleteDelegate onComplete)
    {
        if (IsDestroiedObject(this) || SceneManager.Instance.isChanging) return; // コールバック前に自分死んだ
        _uiController.UpdatePhysical();
        _gameController.UpdateInfo();
        if (onComplete != null) onComplete();
    }

    private void UpdateInfoFailure(Metadata metadata)
    {
        if (IsDestroiedObject(this) || SceneManager.Instance.isChanging) return; // コールバック前に自分死んだ

        CheckError(metadata);
        // A maintenance error leaves the timer stopped, so polling ends; other failures rearm it.
        if (metadata.error == null ||
            metadata.error.errorId != ErrorData.ErrorId.EventUnderMaintenance)
        {
            _pollingTimer.Start(_state.pollingTimeInterval);
        }
    }

    private void OnUpdateInfo()
    {
        // State is fetched again so a changed polling interval takes effect.
        _state = MeteorLogic.GetState();

        _pollingTimer.Start(_state.pollingTimeInterval);
    }

    /// <summary>
    /// ゲームを強制終了させます
    /// </summary>
    public void StopGame()
    {
        _pollingTimer.Stop();
    }

    /// <summary>
    /// タイマーを停止します
    /// </summary>
    public void Pause()
    {
        _remainPollingInterval = _pollingTimer.GetRemainSeconds();
        _pollingTimer.Stop();
    }

    /// <summary>
    /// タイマーを再開します
    /// </summary>
    public void Resume()
    {
        // Restarts with the full interval.
        _pollingTimer.Start(_state.pollingTimeInterval);
    }

    /// <summary>
    /// HandleErrorのラップです
    /// </summary>
    private void HandleError(Metadata meta)
    {
        if (!CheckError(meta))
        {
            SystemMessageManager.Instance.HandleError(meta);
        }
    }


    /// <summary>
    /// メテオ共通のエラー処理
    /// </summary>
    public Boolean CheckError(Metadata meta)
    {
        // With no error object, this returns false, so HandleError passes the metadata to the
        // system handler; otherwise MeteorLogic decides whether it dealt with the error.
        if (meta.error == null)
            return false;

        return MeteorLogic.CheckError(meta);
    }

    public override void Format()
    {
        base.Format();

        // The repeated check is cancelled so that it stops once the object is formatted.
        CancelInvoke("RepeatCheck");
    }

    public void PlayBGM()
    {
        BgmId bgmId = BgmId.Meteor;
        // Fever music wins over boss music, and the boss track plays only while the boss has life
        // left.
        if (_state.meteorInfo.isStartedFever)
        {
            bgmId = BgmId.MeteorBonusTime;
        }
        else if (_state.meteorInfo.boss.userBoss != null
            && _state.meteorInfo.boss.userBoss.remainLife > 0)
        {
            bgmId = BgmId.MeteorBoss;
        }
        SoundManager.Instance.PlayBGM(bgmId);
    }

    public void PlayBGM(BgmId bgmId)
    {
        SoundManager.Instance.PlayBGM(bgmId);
    }

    public void EventEnd()
    {
        // Stops both polling and the once-per-second check.
        _pollingTimer.Stop();
        CancelInvoke("RepeatCheck");
    }
}
