/*
 * Runs the fishing scene: mode choice, each fishing round and the once-a-second idle checks. Setup
 * reads the shared FishingState, sets uiMode to Boss or Normal, and prepares the header, footer,
 * avatars and stage. It also hands OnCompleteAction and OnCompleteFishing to both animation
 * controllers. StartScene must follow, since its reset uses that uiMode. A round goes from the
 * start tap to PrepareGame and its server request, then StartFishingAnimation, server completion
 * in OnCompleteAction and ShowFishingResult, and ends in OnCompleteFishing, which resets the
 * stage. A fishingMode other than None marks a round in progress, and Check skips its idle work
 * until it returns to None.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Beltelio;
using Scene = Beltelio.Scene;
using Obtero.Logic;
using Obtero.Service;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero;

public class FishingController : Scene.BaseScript {

    public delegate void ActionDelegate();

    /// <summary>
    /// Changing has no case of its own below. ResetFishing treats it like Normal and Check updates
    /// neither remaining time. PrepareGame, StartFishingAnimation, OnCompleteAction and
    /// ShowFishingResult only log an error for it.
    /// </summary>
    public enum UIMode {
        Normal,
        Boss,
        Changing,
    }

    /// <summary>
    /// Raised when a start tap finds physical below the state's needed amount; without subscribers
    /// the tap simply ends.
    /// </summary>
    public event ActionDelegate onRecoveryPhysical;
    /// <summary>
    /// Raised from the StartBoss callback when no ability is chosen yet; if nobody subscribes, that
    /// callback clears _isWaitingForBossInit itself.
    /// </summary>
    public event ActionDelegate onCompleteInitBoss;
    public event ActionDelegate onStartFishing;
    /// <summary>
    /// Raised at the start of OnCompleteFishing; Setup adds CheckExtensionTutorial to it and Format
    /// removes it.
    /// </summary>
    public event ActionDelegate onCompleteFishing;

    [SerializeField]
    private Transform _container;
    public Transform container {
        get { return _container; }
    }

    [SerializeField]
    private FishingPlayerAvatar _fishingPlayerAvatar;
    public FishingPlayerAvatar fishingPlayerAvatar {
        get { return _fishingPlayerAvatar; }
    }

    [SerializeField]
    private FishingBackground _background;
    public FishingBackground background {
        get { return _background; }
    }

    [SerializeField]
    private FishingBossEncount _bossAnimation;
    public FishingBossEncount bossAnimation {
        get { return _bossAnimation; }
    }

    [SerializeField]
    private FishingWaterWall _waterWall;
    public FishingWaterWall waterWall {
        get { return _waterWall; }
    }


    //  ステージの魚(通常時) 
    [SerializeField]
    private GameObject _stageFishNormal;

    // ステージの魚(ランク向上中)
    [SerializeField]
    private GameObject _stageFishRankImprovement;

    // 水しぶき
    [SerializeField]
    private ParticleSystem _sprash;

    [SerializeField]
    private FishingAvatarPosition _playerPosition;

    [SerializeField]
    private FishingAnimationNormalController _normalFishing;

    [SerializeField]
    private FishingAnimationBossController _bossFishing;
    public  FishingAnimationBossController bossFishing { get { return _bossFishing; } }

    [SerializeField]
    private FishingTypo _typo;
    public  FishingTypo typo { get { return _typo; } }

    [SerializeField]
    private Transform _lineEffect;
    public  Transform lineEffect { get { return _lineEffect; } }

    [SerializeField]
    private FishingChanceAmuletAnimation _chanceAmuletAnimation;
    public  FishingChanceAmuletAnimation chanceAmuletAnimation { get { return _chanceAmuletAnimation; } }

    [SerializeField]
    private FishingTeammateAvatarController _fishingTeammateAvatarController;
    public  FishingTeammateAvatarController fishingTeammateAvatarController { get { return _fishingTeammateAvatarController; } }

    [SerializeField]
    private FishingChanceTimeButton _chanceTimeButton;
    public  FishingChanceTimeButton chanceTimeButton { get { return _chanceTimeButton; } }

    // コレクションコンプリートのアニメーション呼び出しに使用
    [SerializeField]
    private AnimationPrefab _collectionCompleteAP;
    public  AnimationPrefab collectionCompleteAP { get { return _collectionCompleteAP; } }

    // 「JUST GET!!」のアニメーション呼び出しに使用
    [SerializeField]
    private AnimationPrefab _goodsGetAP;
    public  AnimationPrefab goodsGetAP { get { return _goodsGetAP; } }

    // 緊急ミッションのアニメーション再生
    [SerializeField]
    private FishingBossEmergency _fishingBossEmergency;

    // 効果音再生用
    public FishingUIHeader header;

    // 効果音再生用
    public FishingUIFooter footer;

    // ダイス再生用
    public FishingDice fishingDice;

    // カード登場のパーティクル番用
    public Transform cardRoot;

    // カード表示用
    public GameObject cardImagePrefab;

    // カード後ろのけむり
    public AnimationPrefab cardSmokeAnimation;

    // タップ時にはじける気泡
    public AirBurstEffect airBurstEffect;

    public Transform effectRoot;

    //========================================
    //
    // チームイベントフィーバー
    //

    /// <summary>
    /// 現在のフィーバーレベル
    /// </summary>
    private TeamEventFeverPointDetailData.Level _feverLevel = TeamEventFeverPointDetailData.Level.Level1;

    /// <summary>
    /// 現在のモード
    /// </summary>
    public UIMode uiMode { get; set; }

    //========================================
    //
    // ポーリング
    //

    public RealtimeIntervalTimer pollingTimer = new RealtimeIntervalTimer();

    //========================================
    //
    // ボス
    //

    private bool _isShowingRankImprovement = false;

    // ボス初期化関連
    private bool _isWaitingForBossInit = false;
    public  bool isWaitingForBossInit { get { return _isWaitingForBossInit; } }

    //========================================
    //
    // エクステンションチュートリアル
    //

    private bool _hasTutorial;

    //========================================
    //
    // SetUp & StartScene
    //

    public override void Awake () {
        base.Awake ();
        // as the scene file wired: the charm's add button (to the event shop)
        WireTaps ("OnAddAmuletButtonClick");
    }

    public void Setup () {
        // as the scene file wired (the button awakes after this controller)
        UIButtonMessage fishing = footer.fishingButton.GetComponentInChildren<Collider>(true).gameObject.AddComponent<UIButtonMessage>(); fishing.target = gameObject; fishing.functionName = "OnFishingStartButtonClick";

        FishingState state = FishingLogic.GetState();
        _fishingPlayerAvatar.SetUp (state.player, _playerPosition, this);

        // ボスの確認
        bool isBossMode = state.DoEnterBossTime ();

        // フィーバーレベルの確認
        _feverLevel = state.GetTeamEventFeverPointLevelForDisplay ();

        bool isFeverLevelMax = (_feverLevel == TeamEventFeverPointDetailData.Level.LevelMax);

        // フィーバー最大レベルの緊急ミッションは作りこみ済み
        // シーン遷移前に最大レベルから他のレベルに切り替わる場合はCheckFeverLevelメソッドの内容を確認すればいい
        _fishingBossEmergency.Play (_feverLevel);

        header.SetUp (isBossMode, isFeverLevelMax);
        footer.SetUp (isBossMode, isFeverLevelMax);

        if (isBossMode) {
            // ボスモード
            SetupBossFishing ();

            // With no ability yet, the start button waits. With an onCompleteInitBoss subscriber,
            // the flag stays set until OnSelectAbilityType or a boss round start clears it;
            // without one, it clears when StartBoss calls back.
            if (state.abilityType == null) {
                // スキル選択待ち
                _isWaitingForBossInit = true;
                _fishingPlayerAvatar.StartBoss (() => {
                    if (onCompleteInitBoss != null) {
                        onCompleteInitBoss ();
                    }
                    else {
                        _isWaitingForBossInit = false;
                    }
                });
            }
            else {
                _fishingPlayerAvatar.StartBoss (null);
            }

            uiMode = UIMode.Boss;

        } else {
            // 通常モード
            SetupNormalFishing ();

            uiMode = UIMode.Normal;
        }

        // Both controllers get the same callbacks whatever the mode; uiMode decides later which
        // one is started and completed.
        _normalFishing.Setup (this, OnCompleteAction, OnCompleteFishing);
        _bossFishing.Setup (this, OnCompleteAction, OnCompleteFishing);

        // 初めて遠征に入った後なので必ずtrueにする
        state.isFirstUseBpCard = true;

        // 釣りが終了時の処理を追加
        onCompleteFishing += CheckExtensionTutorial;
    }

    /// <summary>
    /// Neither this nor SetupBossFishing changes uiMode. Setup sets it right after, so other
    /// callers have to set it too for the flow switches to match.
    /// </summary>
    public void SetupNormalFishing() {
        header.SetBossMode (false);
        footer.SetBossMode (false);
        _fishingTeammateAvatarController.SetUp (this, true);
        StageFishShow();
        background.BossEncount (false);
    }

    public void SetupBossFishing() {
        header.SetBossMode(true);
        footer.SetBossMode(true);
        _fishingTeammateAvatarController.SetUp (this, false);
        // Boss mode hides both stage fish sets and the emergency animation; StageFishShow brings
        // them back in normal mode.
        StageFishHide();
        _fishingPlayerAvatar.WaitBoss ();
        background.BossEncount (true);
    }

    public void StartScene() {

        FishingState state = FishingLogic.GetState();

        // アクションを初期化する
        if (state.fishingMode == FishingState.FishingMode.None
            || state.fishingInfo.actionAmount == 0)
        {
            // Nothing is in progress when there is no mode or no planned action, so the
            // FishingState is reset too.
            ResetFishing (true);
        }
        else {
            // A round was in progress, so the state is kept and only the stage is reset.
            ResetFishing (false);

            // With actions left, such as count 2 of amount 5, the animation resumes; at 5 of 5
            // only the server completion step remains.
            if (state.fishingInfo.actionCount < state.fishingInfo.actionAmount) {
                StartFishingAnimation ();
            }
            else {
                OnCompleteAction ();
            }
        }

        pollingTimer.Start (state.pollingTimeInterval);

        // Unity's InvokeRepeating calls Check by name every second, starting after a one-second
        // delay.
        InvokeRepeating("Check", 1.0f, 1.0f);
    }

    //========================================
    //
    // moderate
    //

    private void ResetFishing(bool resetState = true) {
        // Boss mode only switches the music; normal mode also restarts the teammates, the player
        // avatar and the stage fish. resetState false keeps the FishingState, as StartScene does
        // when resuming.
        Debug.LogWarning ("ResetFishing");
        switch (uiMode) {
        case UIMode.Boss:
            // ボスBGM再生
            SoundManager.Instance.PlayBGM (BgmId.FishingBoss);
            break;
        case UIMode.Normal:
        default:
            // 通常BGM再生
            SoundManager.Instance.PlayBGM (BgmId.FishingNormal);
            _fishingTeammateAvatarController.Show ();
            _fishingTeammateAvatarController.PlayFishing();
            _fishingPlayerAvatar.Reset ();
            StageFishShow();
            break;
        }
        // Both modes reset the background and return the footer and the dice to their pre-round
        // look.
        _background.Reset ();
        if (resetState) {
            FishingLogic.GetState().ResetFishing();
        }
        footer.Show (true);
        footer.fishingButton.ShowTapEffect ();
        footer.ShowChanceAmulet (true);
        footer.SetGameItemIcon ();
        fishingDice.Hide (true);
    }

    //========================================
    //
    // fishing start
    //

    private void OnFishingStartButtonClick() {
        // Taps are dropped while the boss setup waits for an ability choice.
        if (_isWaitingForBossInit) { return; }

        Debug.Log ("Not Waiting");

        FishingState state = FishingLogic.GetState ();
        switch (state.fishingMode) {
        // During a normal round a tap becomes the avatar's attack; during a boss round it does
        // nothing here.
        case FishingState.FishingMode.Normal:
            fishingPlayerAvatar.Attack ();
            break;
        case FishingState.FishingMode.Boss:
            break;
        // Only reached when no fishing is in progress, such as in None mode; Normal and Boss
        // taps do not start a new round.
        default:
            {
                // 釣りスタートのSE
                SoundManager.Instance.PlaySE (SeId.OK, 0);

                // イベント情報
                EventLargeData eventData = state.GetEventData();
                // A missing or closed event goes through CheckError. On confirm, its
                // EventOutOfDate dialog calls FishingLogic.Clear and changes to MyPageScene.
                if (eventData == null || !eventData.IsOpen ()) {
                    // イベントが終わっていたらエラー処理
                    CheckError(Metadata.CreateError(ErrorData.ErrorId.EventOutOfDate));
                    return;
                }

                // ボスの時間になったら registHandler 内の update でポーリングが動かないので自前で Check
                if (CheckBossTime ()) { return; }

                // 体力が足りているか
                if (MyUserData.Instance.physical < state.needPhysical) {
                    // 回復を促す
                    if (onRecoveryPhysical != null) {
                        // With physical below the need, for example 3 against 5, nothing starts
                        // and only this event is raised.
                        onRecoveryPhysical ();
                    }
                    return;
                }

                // Amulet mode with no amulets left asks first. Continue turns the amulet off and
                // starts; Back starts nothing. The break skips the direct PrepareGame below.
                if (footer.IsAmuletEnabled () && state.GetChanceAmuletAmount () == 0) {

                    OpenAmuletNotEnoughWindow (() => {

                        // 通常ボタンに戻す
                        footer.SwitchAmulet ();
                        PrepareGame ();

                    });
                    break;
                }

                PrepareGame ();

                break;
            }
        }
    }

    /// <summary>
    /// Sets fishingMode before the server request. From then on, Check skips its idle work and
    /// further taps reach the Normal or Boss branch.
    /// </summary>
    private void PrepareGame () {

        FishingState state = FishingLogic.GetState ();

        //========================================
        //
        // サーバー通信のためきりあげなどの処理を非同期的に実行する
        //

        footer.fishingButton.HideTapEffect ();
        _fishingTeammateAvatarController.StopPlayFishing();

        switch (uiMode) {
        case UIMode.Normal:
            state.fishingMode = FishingState.FishingMode.Normal;
            FishingLogic.PrepareStart (OnPrepareSuccess, OnPrepareFailure);
            break;
        case UIMode.Boss:
            state.fishingMode = FishingState.FishingMode.Boss;
            FishingLogic.RaidPrepareStart (OnPrepareSuccess, OnPrepareFailure);
            break;
        default:
            Debug.LogError ("invalid UIMode for fishing start: " + uiMode);
            break;
        }
    }

    /// <summary>
    /// Physical is refreshed only once the server has accepted the start.
    /// </summary>
    private void OnPrepareSuccess () {
        footer.UpdatePhysical ();
        StartFishingAnimation ();
    }

    private void OnPrepareFailure (Metadata meta) {
        // Failure also resets the FishingState. CheckError handles known error ids with its own
        // dialog; any other error goes to the generic handler.
        ResetFishing ();
        if (!CheckError (meta)) {
            SystemMessageManager.Instance.HandleError (meta);
        }
    }

    private void StartFishingAnimation () {
        if (onStartFishing != null) { onStartFishing (); }

        // Footer taps stay disabled while the round's animation runs.
        footer.CanTap (false);
        switch (uiMode) {
        case UIMode.Normal:
            _normalFishing.StartFishing ();
            break;
        case UIMode.Boss:
            _bossFishing.StartFishing ();
            _isWaitingForBossInit = false;
            break;
        default:
            Debug.LogError ("invalid UIMode for StartFishingAnimation: " + uiMode);
            break;
        }
    }

    /// <summary>
    /// Sends the completion request for the current mode. Success shows the result; failure resets
    /// the stage and state like a failed start.
    /// </summary>
    private void OnCompleteAction() {
        Debug.LogWarning ("OnCompleteAction");
        switch (uiMode) {
        case UIMode.Normal:
            FishingLogic.Complete (ShowFishingResult, OnCompleteFailure);
            break;
        case UIMode.Boss:
            FishingLogic.RaidComplete(ShowFishingResult, OnCompleteFailure);
            break;
        default:
            Debug.LogError ("invalid UIMode for OnCompleteAction: " + uiMode);
            break;
        }
    }

    private void OnCompleteFailure (Metadata metadata) {
        ResetFishing ();
        if (!CheckError(metadata)) {
            SystemMessageManager.Instance.HandleError(metadata);
        }
    }

    private void ShowFishingResult() {
        Debug.LogWarning ("ShowFishingResult");
        switch (uiMode) {
        case UIMode.Normal:
            _normalFishing.ShowResult();
            // Only normal mode restarts the teammates' fishing here.
            _fishingTeammateAvatarController.PlayFishing();
            break;
        case UIMode.Boss:
            _bossFishing.ShowResult();
            break;
        default:
            Debug.LogError ("invalid UIMode for ShowFishingResult: " + uiMode);
            break;
        }
    }

    private void OnCompleteFishing() {
        Debug.LogWarning ("OnCompleteFishing");
        // The event fires first so that CheckExtensionTutorial can set _hasTutorial before the
        // check below.
        if (onCompleteFishing != null) {
            onCompleteFishing ();
        }

        // チュートリアルを開始した場合は強制離脱させるため以降の処理は必要ない
        if (_hasTutorial) { return; }
        // チュートリアルによって画面遷移した場合は離脱しない
        ResetFishing ();

        //========================================
        //
        // サーバー通信
        //

        OnStateUpdated();
        // Runs the periodic checks once now rather than waiting up to a second for the next tick.
        Check();
    }

    //========================================
    //
    // 定期チェック
    //

    private void Check() {

        FishingState state = FishingLogic.GetState();

        if (IsDestroiedObject (this) || SceneManager.Instance.isChanging) {
            // コントローラーが破棄されていたら次の更新は行わない
            return;
        }

        // ボスの確認
        switch (uiMode) {
        case UIMode.Normal:
            header.UpdateRankImprovement();
            break;
        case UIMode.Boss:
            header.UpdateBossRemainTime();
            break;
        }
        // Remaining times update every second even during a round; everything after the next line
        // runs only between rounds.
        header.UpdateTeamFeverRemainTime();

        if (state.fishingMode != FishingState.FishingMode.None) return;

        // ポーリング確認
        CheckPolling();

        //　他の釣りチェック
        CheckBossTime ();
        CheckRankImprovementTime ();
        
        CheckFeverLevel ();
        _fishingTeammateAvatarController.CheckFishingAfterFished ();
    }

    #region エクステンションチュートリアル
    private void CheckExtensionTutorial () {
        if(MyUserData.Instance.IsInTutorialPhase (TutorialPhaseLargeData.PhaseClass.ExtensionConvert)) {
            // The flag is set before the request, so the OnCompleteFishing call that raised this
            // handler already stops before ResetFishing. On success, the request hands over to
            // FishingLogic.StartExtensionTutorial.
            _hasTutorial = true;
            TutorialServiceGenerated.New ().TutorialExtensionJson (
                FishingLogic.StartExtensionTutorial,
                SystemMessageManager.Instance.HandleError);
        }
    }
    #endregion

    //========================================
    //
    // polling check
    //

    private void CheckPolling() {

        // An unfinished interval or another running execution defers polling; the timer keeps
        // counting, so a later Check retries.
        if (!pollingTimer.CheckEnded () || ApplicationLogic.Instance.isDuringExecution) {
            // ポーリング間隔が途中経過または送信済み
            return;
        }

        // Stopping first keeps later Checks from sending again while this request is pending; both
        // callbacks start it again.
        pollingTimer.Stop();

        FishingState state = FishingLogic.GetState ();
        if (state.eventId == null) {
            // Returning here leaves the timer stopped until StartScene or OnStateUpdated starts
            // it.
            Debug.LogError ("FishingState.eventId is null");
            return;
        }

        FishingServiceGenerated.New().UpdateInfo (
            state.eventId.Value,
            () => {
            // The reply can arrive after the scene has moved on, so each callback checks again.
            if (IsDestroiedObject (this) || SceneManager.Instance.isChanging) {
                // コントローラーが破棄されていたら次の更新は行わない
                return;
            }
            OnStateUpdated ();
        },
        (metadata) => {
            if (IsDestroiedObject (this) || SceneManager.Instance.isChanging) {
                // コントローラーが破棄されていたら次の更新は行わない
                return;
            }
            CheckError (metadata);
            // On failure only the timer restarts, so another update is tried after one more
            // interval.
            pollingTimer.Start (state.pollingTimeInterval);
        });
    }

    /// <summary>
    /// Returns true only between rounds in boss UI when the raid is missing or expired. The clear
    /// shield covers the escape animation, whose callback drops the raid and removes the shield.
    /// </summary>
    private bool CheckBossTime() {

        FishingState state = FishingLogic.GetState ();

        if ((state.fishingMode == FishingState.FishingMode.None)
            && uiMode == UIMode.Boss) {

            if (state.userFishingRaid == null || state.userFishingRaid.IsExpired ()) {
                // ボス終了
                ShieldManager.Instance.DisplayClearShield ();
                _bossFishing.EscapeBoss (() => {
                    // もう一度通信せずに通常釣りになる
                    state.userFishingRaid = null;
                    ShieldManager.Instance.HideClearShield ();
                });
                return true;
            }
        }

        return false;
    }

    private void CheckRankImprovementTime() {
        FishingState state = FishingLogic.GetState ();
        if (state.fishingMode == FishingState.FishingMode.None && uiMode == UIMode.Normal) {
            // Acts only on a change: for example, going from false to true shows the rank
            // improvement fish and hides the normal ones.
            if (_isShowingRankImprovement != state.IsRankImprovement ()) {
                _isShowingRankImprovement = state.IsRankImprovement ();
                StageFishShow();
            }
        }
    }

    /// <summary>
    /// フィーバー中のレベルが変化した際の処理
    /// </summary>
    private void CheckFeverLevel () {
        FishingState state = FishingLogic.GetState ();
        TeamEventFeverPointDetailData.Level feverLevel = state.GetTeamEventFeverPointLevelForDisplay ();
        // Acts only between rounds and only when the level changed. From LevelMax to another
        // level, the fever tabs close at once. From another level to LevelMax, a warning plays
        // under the shield and the tabs open when it finishes. Between two other levels, only the
        // cached level and the emergency animation change.
        if (state.fishingMode == FishingState.FishingMode.None && _feverLevel != feverLevel) {
            if (_feverLevel == TeamEventFeverPointDetailData.Level.LevelMax) {
                // 最大レベルから他のレベルになったならタブを戻す
                header.SetFeverMode (false);
                footer.SetFeverMode (false);
            }
            else {
                // 他のレベルになったなら最大レベルに切り替わったかチェック
                if (feverLevel == TeamEventFeverPointDetailData.Level.LevelMax) {
                    ShieldManager.Instance.DisplayClearShield ();
                
                    typo.Show (FishingTypo.Typo.Warning, () => {
                        ShieldManager.Instance.HideClearShield();
                        header.SetFeverMode (true);
                        footer.SetFeverMode (true);
                    });                
                }
            }
            _feverLevel = feverLevel;

            // ボスの緊急ミッション
            // フィーバー最大レベルから通常に戻った際のタブを切り替える処理は
            // 上記の処理内で行っている
            _fishingBossEmergency.Play (_feverLevel);
        }
    }
    // 状態が変わったときの処理
    private void OnStateUpdated() {

        FishingState state = FishingLogic.GetState();

        // Restarting the timer here is what resumes polling after each successful update and after
        // each finished round.
        pollingTimer.Start (state.pollingTimeInterval);

        _fishingTeammateAvatarController.OnStateUpdated ();

        footer.ShowEventCheer (false);

        // 可能な利用者がいるかを確認
        List<UserFishingLargeData> userFishings = state.GetPlayableUserFishings();

        if (userFishings.Count == 0) {
            header.UpdateTeamFeverPoint(false);
            header.UpdateTeamBattlePoint(false);
        }
    }

    /// <summary>
    /// 最後にタップした箇所から気泡エフェクトを再生
    /// </summary>
    /// <param name="defaultWorldPosition">タップする前の箇所にエフェクトを再生するときに指定する</param>
    public void AutoPlayAirBrushEffect(Vector3 defaultWorldPosition) {

        UICamera.MouseOrTouch mouseOrTouch = UICamera.currentTouch;

        // With a current touch, its screen position is turned into a world point through the
        // camera that received the press; otherwise the given fallback position is used.
        if (mouseOrTouch != null) {

            // 気泡エフェクト
            // ポジション座標を抽出
            Camera       camera     = mouseOrTouch.pressedCam;
            Vector2      touchPoint = UICamera.currentTouch.pos;
            Vector3      point      = camera.ScreenToWorldPoint(touchPoint);

            PlayAirBrushEffect (point);
        }
        else {
            // タップされずに画面遷移などの影響でタップ判定が切れた場合のエフェクト再生
            PlayAirBrushEffect(defaultWorldPosition);
        }
    }

    /// <summary>
    /// 気泡エフェクトを再生させる
    /// </summary>
    /// <param name="worldPosition">再生させる位置のワールド座標</param>
    public void PlayAirBrushEffect(Vector3 worldPosition) {
        airBurstEffect.transform.position = worldPosition;
        airBurstEffect.Play();
    }

    /// <summary>
    /// スキル選択アイテムウィンドウを開く
    /// </summary>
    private ActionDelegate _onSelectAbilityWindowClosed = null;
    public void OpenSelectAbilityItemWindow (ActionDelegate onComplete = null) {
        FishingState state = FishingLogic.GetState ();

        // Stored for OnSelectAbilityType, which runs it once and then clears it.
        _onSelectAbilityWindowClosed = onComplete;

        // The window opens only between rounds.
        if (state.fishingMode != FishingState.FishingMode.None) return;

        AbilitySelectWindow.Open (state.abilityType, state.player, OnSelectAbilityType);
    }

    private void OnSelectAbilityType (Obtero.Const.AbilityType? selectedAbilityType) {
        // A null selection keeps the previous ability, but the wait flag is still cleared and the
        // stored callback still runs.
        if (selectedAbilityType != null) {
            FishingState state = FishingLogic.GetState ();
            state.abilityType = selectedAbilityType.Value;
            footer.SetAbilityIcon (state.abilityType.Value);
        }

        _isWaitingForBossInit = false;

        if (_onSelectAbilityWindowClosed != null) {
            _onSelectAbilityWindowClosed ();
            _onSelectAbilityWindowClosed = null;
        }
    }

    /// <summary>
    /// 装備アイテムウィンドウを開く
    /// </summary>
    public void OpenSelectGameItemWindow (ActionDelegate onComplete = null) {

        FishingState state = FishingLogic.GetState ();

        // Works only between rounds. Picking an item stores it on the state and refreshes the
        // footer icon, and closing the window runs onComplete.
        if (state.fishingMode != FishingState.FishingMode.None) return;

        PlayerLargeData player = state.player;
        List<UserGameItemLargeData> collections = MyUserData.Instance.userGameItems;

        GameItemSelectWindow.WindowParam param = new GameItemSelectWindow.WindowParam(
            player,
            collections,
            (gameItem) => {
            state.selectedGameItem = gameItem;
            footer.SetGameItemIcon ();
        },
            () => {
            if (onComplete != null) {
                onComplete ();
            }
        });
        GameItemSelectWindow.Open (param);
    }

    /// <summary>
    /// お守り追加ボタンが押されたときの処理
    /// </summary>
    public void OnAddAmuletButtonClick () {

        FishingState state = FishingLogic.GetState ();

        // Leaves for the event shop only between rounds.
        if (state.fishingMode != FishingState.FishingMode.None) return;

        // ショップイベント画面遷移
        SceneManager.Instance.ChangeScene<ShopEventScene> (null);
    }

    /// <summary>
    /// お守りが足りませんウィンドウを開く
    /// </summary>
    /// <param name="onContinueCallback">続行の時の処理</param>
    public void OpenAmuletNotEnoughWindow (Action onContinueCallback) {

        // タイトル
        string title = Localization.instance.Get ("amulet_not_enough_title");

        // メッセージ
        string description = Localization.instance.Get ("amulet_not_enough_message");

        // 戻るボタン
        Button.ButtonParams close = new Button.ButtonParams (Button.CommonButtonSpriteName.Back);

        // 続行ボタン
        Button.ButtonParams confirm = new Button.ButtonParams (Button.CommonButtonSpriteName.Continue, () => {
            // Back has no action, so only Continue runs the callback.
            if (onContinueCallback != null) {
                // 続行の時に呼び出す
                onContinueCallback ();
            }
        });

        // ウィンドウを開く
        DialogWindow.Open (title, description, close, confirm);
    }

    #region 初稼働なのでここで対処する
    private bool CheckError (Metadata meta) {
        // False means not handled, either because there is no error or because the id is not
        // listed below, so callers fall back to the generic handler.
        if (meta.error == null) { return false; }

        System.Action onConfirm = null;

        switch (meta.error.errorId) {

            // イベントが終了されたら
        case ErrorData.ErrorId.FishingRaidEventOutOfDate:
        case ErrorData.ErrorId.EventOutOfDate:
            // Both out-of-date cases call FishingLogic.Clear and change to MyPageScene once the
            // dialog is confirmed.
            onConfirm = () => {
                FishingLogic.Clear ();
                SceneManager.Instance.ChangeScene<MyPageScene> (null);
            };
            break;

            // 釣り9003 利用していない釣りが遷移時に発生するかもしれない
        case ErrorData.ErrorId.FishingExpired:
            // Shows the dialog with no follow-up action.
            break;

            // チーム釣りボスの場合はボスの時間を確認する
        case ErrorData.ErrorId.FishingRaidExpired:
            onConfirm = () => {
                // After confirming, CheckBossTime starts the boss escape if the raid has expired
                // and no round is running.
                CheckBossTime ();
            };
            break;

        default:
            return false;
        }

        // Every listed case reaches this dialog and returns true.
        SystemMessageManager.Instance.OpenDialog (
            Localization.instance.Get ("error_title"),
            meta.message,
            SystemMessageManager.DialogButtonType.Ok, onConfirm);

        return true;
    }
    #endregion

    //====================================================
    //
    // それ以外のスクリプトから使う用
    //
    //====================================================
    // 水しぶきをする
    public void PlaySprash() {
        _sprash.Play ();
    }

    // ステージの魚表示
    public void StageFishShow() {

        // After StageFishHide, the emergency animation is reactivated and replayed at the cached
        // fever level.
        if (!_fishingBossEmergency.gameObject.activeSelf) {
            _fishingBossEmergency.gameObject.SetActive (true);
            _fishingBossEmergency.Play (_feverLevel);
        }
        // Exactly one of the two stage fish sets is active.
        _stageFishRankImprovement.SetActive (_isShowingRankImprovement);
        _stageFishNormal.SetActive (!_isShowingRankImprovement);
    }
  
    //　ステージの魚を非表示
    public void StageFishHide() {

        _fishingBossEmergency.gameObject.SetActive (false);
        _stageFishNormal.gameObject.SetActive (false);
        _stageFishRankImprovement.gameObject.SetActive (false);
    }

    public override void Format () {
        // Removes the handler added in Setup before the base teardown.
        onCompleteFishing -= CheckExtensionTutorial;

        base.Format ();
    }
}
