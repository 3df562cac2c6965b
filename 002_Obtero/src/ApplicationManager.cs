using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using Beltelio.Util;
using Beltelio;

/// <summary>
/// ネイティブからのイベント処理
/// </summary>
public class ApplicationManager : Beltelio.Singleton<ApplicationManager>
{
    // 復帰処理中かどうか
    private bool _isWorkingResumeTask = false;
    private Obtero.Common.Task<int> _resumeTask = new Obtero.Common.Task<int>();

    private bool _appliationIsPause = false;
    // 復帰時のシールドを表示しているかどうか
    private bool _appliationIsShielded = false;

    private float _timeScale = 1.0f;

    private object _physicalNotificationObject = null;
    private object _cutieConditionNotificationObject = null;
    private object _cutieCompleteNotificationObject = null;

    /// <summary>
    /// シーンロード前の初期化
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void InitBeforeSceneLoad()
    {
#if !HTTPD_BUILD && !BUILD_FOR_UNITYTEST && !UNITY_EDITOR
        UnityEngine.Debug.logger.logEnabled = false;
#endif
        // Date Passで「ABCache」のフォルダが残ってしまうため、削除します。
        string PersistentDataPath = string.Empty;
        string fileDir = string.Empty;
#if UNITY_ANDROID
        using (AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                string Path = obj_Activity.Call<AndroidJavaObject>("getFilesDir").Call<string>("getCanonicalPath");
                PersistentDataPath = Path;
                fileDir = PersistentDataPath + "/ObteroABCache";
            }
        }
#endif

        // Appを起動したときにAssetBundleのディレクトリが残ったままだったら削除
        if (System.IO.Directory.Exists(fileDir))
        {
            System.IO.Directory.Delete(fileDir, true);
            UnityEngine.Debug.Log("Internal已削除Date Pass的asset bundle");
        }
    }

    public override void Init()
    {
        base.Init();
        StartCoroutine(CoSetupFrameRate());

        // 全画面モードを無効に
        Screen.fullScreen = false;

        // ローカル通知を全て削除
        ClearLocalNotifications();

        // 毎回、使っていないリソースを削除
        Singleton<SceneManager>.Instance.AddOnCleanResources(OnCleanResources);

        // 入力エリア欄のリターンを反応させる実機での対応
        KeyboardReturnKeyHacker.returnKeyDone = true;

        // URLスキームから遷移先を予約
        ReserveSceneWithUrl();

        // 中国語版のローカライズファイルの読込
        var textAssetChin = Resources.Load("Languages/Chinese", typeof(TextAsset)) as TextAsset;
        Localization.instance.Load(textAssetChin);

        // StickyPlayerPrefsの不具合対応
        StickyPlayerPrefs.FixAccessibility();


        Singleton<SceneManager>.Instance.AddOnValidateChangeScene(delegate (System.Type sceneType)
        {
            // 大型キャンペーンを有効化しているか
            if (sceneType == typeof(CommonSerialCampaignScene) ||
                sceneType == typeof(CommonSerialCampaignCodeScene) ||
                sceneType == typeof(CommonSerialCampaignAssetBundleViewScene) ||
                sceneType == typeof(CommonSerialCampaignDescriptionScene))
            {
                if (!ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Common_Serial_Campaign))
                {
                    ErrorDialogChangeSceneValidate();
                    return false;
                }
            }
            return true;
        });

        Singleton<SceneManager>.Instance.AddOnValidateChangeScene(delegate (System.Type sceneType)
        {
            // シリアルキャンペーンを有効化しているか
            if (sceneType == typeof(SerialCampaignScene) &&
                !ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Serial_Campaign))
            {
                ErrorDialogChangeSceneValidate();
                return false;
            }
            return true;
        });
    }

    private void ErrorDialogChangeSceneValidate()
    {
        DialogWindow.Open(
            Localization.instance.Get("error_title"), // タイトル
            Localization.instance.Get("change_scene_validate_error_message"), // テキスト
            new Button.ButtonParams(Button.CommonButtonSpriteName.Close, null, SeId.Cancel));
    }

    private IEnumerator CoSetupFrameRate()
    {
        int totalFrameCount = 10;
        for (var i = 0; i < totalFrameCount; i++)
        {
            yield return 0;
        }

        // フレームレートを60に設定
        Application.targetFrameRate = 60;
    }

    private void OnCleanResources()
    {
        // 使用していないドローコール情報の破棄
        UIDrawCall.ReleaseInactive();
        // 使っていないRenderTextureのカウントをリセット
        RenderManager.Instance.unusedRenderTextureCount = 0;

        // 不要になった音声を削除
        Singleton<SoundManager>.Instance.UnloadUnusedBGMs();
    }

    public delegate void OnSyncTimeSuccess();
    private event OnSyncTimeSuccess _onSyncTimeSuccess;
    public event OnSyncTimeSuccess onSyncTimeSuccess
    {
        add { this._onSyncTimeSuccess += value; }
        remove { this._onSyncTimeSuccess -= value; }
    }

    public bool isWorkingResumeTask
    {
        get
        {
            return this._isWorkingResumeTask;
        }
        private set
        {
            if (this._isWorkingResumeTask != value)
            {
                this._isWorkingResumeTask = value;
                if (this._isWorkingResumeTask)
                {
                    ShieldManager.Instance.DisplayClearShield();
                }
                else
                {
                    ShieldManager.Instance.HideClearShield();
                }
            }
        }
    }

    public bool appliationIsPause
    {
        get { return this._appliationIsPause; }
    }

    public float timeScale
    {
        get
        {
            return this._timeScale;
        }
        set
        {
            this._timeScale = value;
            if (!this._appliationIsPause)
            {
                Time.timeScale = this._timeScale;
            }
        }
    }

    public bool appliationisShielded
    {
        get { return this._appliationIsShielded; }
    }

    public delegate void OnPause(bool isPause);
    private event OnPause _onPause;
    public event OnPause onPause
    {
        add
        {
            this._onPause += value;
        }

        remove
        {
            this._onPause -= value;
        }
    }

    // 復帰時に表示するホワイトアウトの表示を行うかどうかの経過時間基準（秒）
    private static readonly int _backgroundWhiteOutTime = 30;

    System.DateTime? _pauseTime = null;

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            // 応答しなくならないように、timeScaleを0にします
            // タイトル画面からアプリをバックグラウンドにするとフリーズし、黒い画面から戻らなくなることがある
            Time.timeScale = 0;

            StopCoroutine("CoResume");
            this._resumeTask.Stop();
            this.isWorkingResumeTask = false;

            // 体力全回復の通知
            if (MyUserData.Instance.IsPushCategoryActivated((int)UserPushNotificationSwitchDetailData.PushCategory.HealthCharged))
            {
                var physicalFullRecoveryTime = (int)MyUserData.Instance.PhysicalFullRecoveryTime().TotalSeconds;
                if (physicalFullRecoveryTime > 0 && this._physicalNotificationObject == null)
                {
                    this._physicalNotificationObject = LocalNotificationManager.ScheduleNotification(physicalFullRecoveryTime, Localization.instance.Get("local_notification_title"), Localization.instance.Get("local_notification_physical_max"), "4001");
                }
            }


            if (this._onPause != null)
            {
                this._onPause(true);
            }

            this._pauseTime = DateTimeUtil.Now;
        }
        else
        {
            LocalNotificationManager.ClearAllReceivedNotifications();
            ReserveSceneWithUrl();

            if (this.appliationIsPause)
            {
                StartCoroutine("CoResume");
            }

            // アプリの状態を元に戻す
            if (this._pauseTime.HasValue)
            {
                if ((DateTimeUtil.Now - _pauseTime.Value).TotalSeconds >= ApplicationManager._backgroundWhiteOutTime)
                {
                    this.ShowPauseShield();
                }
                this._pauseTime = null;
            }
        }

        this._appliationIsPause = pause;

        // 時刻同期処理をカウンターに影響がないタイミングで実行する
        if (this.appliationIsPause == false && ApplicationLogic.Instance.isLaunched)
        {
            StartCoroutine(CoSyncTime());
        }
    }

    private IEnumerator CoSyncTime()
    {
        yield return 0;

        // 復帰タスクが終わるまで待機
        while (this.isWorkingResumeTask)
        {
            yield return 0;
        }

        // 他のサーバへの問い合わせが完了するまで待機
        while (ApplicationLogic.Instance.isDuringExecution)
        {
            yield return 0;
        }

        // 時刻同期
        ApplicationLogic.Instance.SyncTime(
            delegate ()
            {
                // 他の待つ必要がないタスクも、時刻同期完了後に実行されるものがあるため完了したら通知しています
                HidePauseShield();
                if (_onSyncTimeSuccess != null)
                {
                    _onSyncTimeSuccess();
                }
            },
            delegate (Metadata metadata)
            {
                Singleton<SystemMessageManager>.Instance.HandleError(metadata, HidePauseShield);
            });
    }

    private void ShowPauseShield()
    {
        if (this._appliationIsShielded == false && ApplicationLogic.Instance.isLaunched)
        {
            this._appliationIsShielded = true;
            Singleton<LoadingManager>.Instance.DisplayTransitionLoading(LoadingManager.TransitionAnimationType.Dog);
        }
    }

    private void HidePauseShield()
    {
        if (this._appliationIsShielded)
        {
            Singleton<LoadingManager>.Instance.HideTransitionLoading();
            this._appliationIsShielded = false;
        }
    }

    private IEnumerator CoResume()
    {
        this.isWorkingResumeTask = true;

        yield return 0;

        this._resumeTask.OnFinish(this.OnCompleteResumeTask);
        this._resumeTask.Start();

        while (this.isWorkingResumeTask)
        {
            yield return 0;
        }
        Time.timeScale = this._timeScale;

        yield return new WaitForEndOfFrame();

        // 体力全回復の通知を破棄
        if (this._physicalNotificationObject != null)
        {
            LocalNotificationManager.DiscardScheduledNotification(this._physicalNotificationObject);
            this._physicalNotificationObject = null;
        }

        if (this._onPause != null)
        {
            this._onPause(false);
        }

        // Launch前は予約シーンへ遷移しない
        if (ApplicationLogic.Instance.isLaunched)
        {
            Singleton<LazySceneChanger>.Instance.ChangeToReservedScene();
        }
    }

    public void AddResumeTask(Task<int>.OnStartTaskDelegate taskAction)
    {
        this._resumeTask.Add(taskAction);
    }

    void OnCompleteResumeTask()
    {
        this.isWorkingResumeTask = false;
    }

    #region Close Window
    public bool TryCloseWindow()
    {
        if (Singleton<SystemMessageManager>.Instance.isDialogOpened)
        {
            return Singleton<SystemMessageManager>.Instance.TryCloseDialog();
        }
        else if (Singleton<ShieldManager>.Instance.isDisplayingClearShield || Singleton<ShieldManager>.Instance.isDisplayingSuperShield || Singleton<TutorialManager>.Instance.isLayerChanged)
        {
            return false;
        }

        var scenes = Singleton<SceneManager>.Instance.GetActiveScenes();
        foreach (var scene in scenes)
        {
            if (scene is WindowSceneRoot && ((WindowSceneRoot)scene).TryClose())
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    void Update()
    {
        CheckAndroidBackButton();
    }

    // Androidの戻るボタンの処理
    void CheckAndroidBackButton()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Input.touchCount > 0)
            {
                return;
            }

            if (this.TryCloseWindow())
            {
                return;
            }

            if (Singleton<ShieldManager>.Instance.isDisplayingClearShield ||
                Singleton<ShieldManager>.Instance.isDisplayingSuperShield ||
                Singleton<ShieldManager>.Instance.isDisplayingWindowShield ||
                Singleton<ShieldManager>.Instance.isDisplayingAlphaShield ||
                Singleton<TutorialManager>.Instance.isLayerChanged)
            {
                return;
            }

            SceneRoot sceneRoot = Singleton<SceneManager>.Instance.GetCurrentMainScene() as SceneRoot;
            if (sceneRoot != null)
            {
                Debug.Log("android back button: CurrentMainScene");
                sceneRoot.OnAndroidBackButton();
                return;
            }
        }
    }

    public void ScheduleLocalNotification(List<LocalPushScheduleLargeData> notifications, int? interval)
    {
        var localPushUpdatedAt = PlayerPrefs.GetString("kwt_local_push_updated_at");
        if (!string.IsNullOrEmpty(localPushUpdatedAt))
        {
            var lastUpdatedAt = DateTime.Parse(localPushUpdatedAt);
            var _interval = (interval.HasValue) ? interval.Value : 60 * 60 * 24; // 何も指定がなければ24時間に一度
            if (lastUpdatedAt.CompareTo(DateTimeUtil.Now.AddSeconds(- _interval)) > 0)
            {
                return;
            }
        }

        ScheduleLocalNotification(notifications);
    }
    public void ScheduleLocalNotification(List<LocalPushScheduleLargeData> notifications)
    {
        this.StopCoroutine("CoScheduleLocalNotification");
        Singleton<ApplicationManager>.Instance.ClearLocalNotifications();

        ScheduleCutieNotification();

        if (notifications == null || notifications.Count == 0)
        {
            return;
        }

        PushNotificationServiceGenerated.New().Settings((delegate ()
        {
            StartCoroutine(CoScheduleLocalNotification(notifications));
        }), (delegate (Metadata metadata)
        {
        }));
    }

    private IEnumerator CoScheduleLocalNotification(List<LocalPushScheduleLargeData> notifications)
    {
        DateTime startAt = DateTimeUtil.Now;
        foreach (var notification in notifications)
        {
            var now = DateTimeUtil.Now;
            if ((now - startAt).TotalMilliseconds >= 10)
            {
                yield return 0;
                startAt = now;
            }

            if (MyUserData.Instance.IsPushCategoryActivated(notification.pushNotificationMessageCategory))
            {
                var operationTime = (notification.executeAt - DateTimeUtil.Now).TotalSeconds;
                if (operationTime > 0)
                {
                    LocalNotificationManager.ScheduleNotification((int)operationTime, Localization.instance.Get("local_notification_title"), notification.message, notification.pushNotificationMessageType.ToString());
                }
            }
        }

        PlayerPrefs.SetString("kwt_local_push_updated_at", DateTimeUtil.Now.ToString());
    }

    public void ClearLocalNotifications()
    {
        this.StopCoroutine("CoScheduleLocalNotification");
        LocalNotificationManager.ClearAllReceivedNotifications();
        LocalNotificationManager.DiscardScheduledNotification(null);
        PlayerPrefs.DeleteKey("kwt_local_push_updated_at");
    }

    private void ReserveSceneWithUrl()
    {
        var url = UrlSchemeReader.ReadUrlScheme();
        if (!string.IsNullOrEmpty(url))
        {
            var router = new UriRouter(url);
            if (router.actionType == UriRouter.ActionType.ChangeScene)
            {
                Singleton<LazySceneChanger>.Instance.ReserveScene(router.sceneType, router.sceneParam);
            }
        }
    }

    /// <summary>
    /// 通知の登録を行います.
    /// ※特殊通知のため、categoryIDは固定
    /// </summary>
    public void ScheduleCutieNotification()
    {
        // 片方が通知されただけでは、もう片方がキャンセルされないため別々に削除
        if (_cutieConditionNotificationObject != null)
        {
            LocalNotificationManager.DiscardScheduledNotification(_cutieConditionNotificationObject);
            _cutieConditionNotificationObject = null;
        }
        if (_cutieCompleteNotificationObject != null)
        {
            LocalNotificationManager.DiscardScheduledNotification(_cutieCompleteNotificationObject);
            _cutieCompleteNotificationObject = null;
        }

        if (!MyUserData.Instance.IsPushCategoryActivated((int)UserPushNotificationSwitchDetailData.PushCategory.Cutie))
        {
            return;
        }

        var userCutieProgress = MyUserData.Instance.userCutieGrowthItemProgress;
        if (userCutieProgress != null && userCutieProgress.cutieGrowthItemId != null)
        {
            if (userCutieProgress.cutieConditionType != Obtero.Const.CutieConditionType.Fine)
            {
                if (userCutieProgress.cutieConditionStartAt != null && userCutieProgress.cutieConditionStartAt > DateTimeUtil.Now)
                {
                    // NORMAL以外の通知登録
                    _cutieConditionNotificationObject = LocalNotificationManager.ScheduleNotification(userCutieProgress.conditionChangeTime, Localization.instance.Get("local_notification_title"), Localization.instance.Get("local_notification_cutie_condition_" + userCutieProgress.cutieConditionType.ToString().ToLower()), "4002");
                }
            }
            if (userCutieProgress.cutieConditionStartAt == null)
            {
                if (userCutieProgress.endAt != null && userCutieProgress.endAt > DateTimeUtil.Now)
                {
                    // 成長完了時の通知登録
                    _cutieCompleteNotificationObject = LocalNotificationManager.ScheduleNotification(userCutieProgress.growthCompleteTime, Localization.instance.Get("local_notification_title"), Localization.instance.Get("local_notification_cutie_growth_complete"), "4003");
                }
            }
        }
    }
}
