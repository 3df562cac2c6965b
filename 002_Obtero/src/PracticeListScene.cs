/*
 * Drives the practice list screen: it loads practice state from the service and builds either the
 * normal or the special list of area cards. Tapping a normal area expands it into a side panel of
 * its stages. InitAsync fetches the list, or only re-renders avatar faces when the existing list
 * is kept; StartScene picks which list to show; CoSetAreaList fills the container one frame after
 * clearing it. Nearly every method reads the shared state from
 * PracticeServiceGenerated.New().GetState(), whose area field marks the expanded area. Choosing a
 * stage or special area records a NextSceneType, fades out, and OnFadeOutComplete adds the
 * matching scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class PracticeListScene : CanFadeSceneRoot
{
    /// <summary>
    /// Optional parameters received through InitWithParam. A null areaType, or any value other than
    /// Special, opens the normal list. Setting isResetList to false lets an already built list be
    /// reused instead of fetched again.
    /// </summary>
    public class SceneParam
    {
        public AreaLargeData.AreaType? areaType;
        public bool isResetList = true;
    }

    /// <summary>
    /// Completion callbacks for PrepareList; the failure form carries the server metadata that
    /// callers pass on to the error handler.
    /// </summary>
    private delegate void SuccessDelegate();

    private delegate void FailureDelegate(Metadata metadata);

    /// <summary>
    /// Which scene OnFadeOutComplete adds after this one fades out. None adds nothing, which suits
    /// the cycling route because it changes scene by its own transition.
    /// </summary>
    public enum NextSceneType
    {
        None,
        Facility,
        Raid,
        TeamFishing,
    }

    [SerializeField] private UISprite _frameTitle;                      // パネルタイトル
    [SerializeField] private UISprite[] _frameBackgrounds;              // 練習カード枠背景
    [SerializeField] private UISprite _toggleListBackground;            // リスト背景
    [SerializeField] private GameObject _normalAreaObject;              // 通常練習カード用ルートオブジェクト
    [SerializeField] private GameObject _specialAreaObject;             // 特殊練習カード用ルートオブジェクト

    [SerializeField] private GameObject _menuButtonEventNotify;
    [SerializeField] private EventCheerViewer _menuButtonEventCheer;

    [SerializeField] private PracticeListAreaListContainer _practiceAreaList;
    [SerializeField] private ToggleListSubPanel _togglePanel;
    [SerializeField] private ListContainer _practiceStageList;

    /// <summary>
    /// Which list is on screen; Update, OnFooterInfoUpdated and ReloadCurrentAreaList branch on it.
    /// It is set at the end of SetNormalAreas and SetSpecialAreas.
    /// </summary>
    private AreaLargeData.AreaType _currentListType;

    /// <summary>
    /// Earliest future start time among special areas that are closed but have an unlock stage;
    /// Update reloads the list once the clock passes it. Null means no timed refresh, and it is
    /// cleared whenever a scene change starts or this scene is removed.
    /// </summary>
    private DateTime? _nextUpdateSpecialPractices;

    /// <summary>
    /// Atlas of rendered pair-training player faces from RenderAvatarFaces, applied to area items
    /// in CoSetAreaList; it keeps its previous value when there are no faces to render.
    /// </summary>
    private UIAtlas _faceAtlas;
    /// <summary>
    /// Set once CoSetAreaList has filled the list; while false, InitAsync and StartScene always
    /// fetch and rebuild regardless of isResetList.
    /// </summary>
    private bool _isListInited;
    private NextSceneType _nextSceneType;

    /// <summary>
    /// Panel position captured in Awake; CoExpandArea parks the panel off screen while rebuilding
    /// the stage list and then puts it back here.
    /// </summary>
    private Vector3 _togglePanelOriginPosition;

    public override bool isResetScrollViewer
    {
        get
        {
            return false;
        }
    }
    /// <summary>
    /// Null until InitWithParam receives a SceneParam; InitAsync replaces null with defaults, so
    /// StartScene reads it without a check.
    /// </summary>
    private SceneParam _sceneParam = null;
    private PracticeSelectScene _practiceSelectScene;

    /// <summary>
    /// Rebuilt by each SetNormalAreas or SetSpecialAreas call and read by CoSetAreaList on a later
    /// frame.
    /// </summary>
    private List<PracticeListAreaItemBase.AreaItemParam> _areaItemParams;
    /// <summary>
    /// Maps each fixed special card type to its handler; only SetSpecialAreas fills it, and
    /// OnClickArea uses it to route taps on those cards.
    /// </summary>
    private Dictionary<PracticeListAreaItemBase.AreaItemType, PracticeSpecialAreaItemBase> _specialAreas;

    /// <summary>
    /// Cache type as it stood after base.Awake; Remove writes it back after base.Remove.
    /// </summary>
    private CacheType _originCacheType;

    public override string GetHeader()
    {
        return Localization.instance.Get("header_practice_list");
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    /// <summary>
    /// The back button appears while a normal area is expanded, so back collapses it, or when
    /// canBackScene allows returning to the linking scene; this matches the order in
    /// OnBackButtonClick.
    /// </summary>
    protected override CommonScene.NaviType GetNaviType()
    {
        if (_practiceAreaList.isExpanding || canBackScene)
        {
            return CommonScene.NaviType.NaviWithBack;
        }

        return CommonScene.NaviType.Navi;
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.Practice;
    }

    /// <summary>
    /// True only when the list was opened by a link and either the current scene, or the previous
    /// scene once no change is running, is EventMainScene or MissionTopScene. The EventMainScene
    /// case also needs _sceneParam to be set.
    /// </summary>
    public bool canBackScene
    {
        get
        {
            // ストーリーの分岐解放練習であるならば、EventMainScene、MissionTopSceneから遷移したかどうかをチェックする
            var practiceState = PracticeServiceGenerated.New().GetState();

            // NOTE: SceneTransition後、本シーンが開始していない状態でisFadeしている際、currentMainSceneにCommonSceneが入るので
            //       previousMainSceneを取得しに行く
            var previousSceneType = SceneManager.instance.previousMainScene;
            var currentSceneType = SceneManager.instance.currentMainScene;
            if (_sceneParam != null && practiceState.practiceListOpenedByLink)
            {
                if (currentSceneType != null && currentSceneType == typeof(EventMainScene))
                {
                    return true;
                }

                // previousMainScene is only consulted when no scene change is in progress.
                if (!SceneManager.instance.isChanging && previousSceneType != null && previousSceneType == typeof(EventMainScene))
                {
                    return true;
                }
            }

            if (practiceState.practiceListOpenedByLink)
            {
                if (currentSceneType != null && currentSceneType == typeof(MissionTopScene))
                {
                    return true;
                }

                if (!SceneManager.instance.isChanging && previousSceneType != null && previousSceneType == typeof(MissionTopScene))
                {
                    return true;
                }
            }

            return false;
        }
    }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The scene file's lists held an area item and a stage item prefab.
        _practiceAreaList.SetListItemPrefab(Resources.Load<PracticeListAreaItem>("PracticeListAreaItem"));
        _practiceStageList.SetListItemPrefab(Resources.Load<PracticeListStageItem>("PracticeListStageItem"));
        // as the scene file wired
        WireTaps("OnNormalPracticeButtonClick", "OnSpecialPracticeButtonClick");
        base.Awake();
        // Saved after base.Awake has run; Remove restores it.
        _originCacheType = cacheType;
        _togglePanelOriginPosition = _togglePanel.transform.localPosition; // the panel's own Awake may come later
    }

    public override void Init()
    {
        base.Init();

        // Handlers attached here are detached in Format, so each Init must be paired with a Format
        // or they are added twice.
        _practiceAreaList.onItemClick += OnClickArea;

        _togglePanel.onExpandComplete += OnExpandAreaComplete;
        _togglePanel.onCollapseComplete += OnCollapseComplete;

        // When this scene does not fade in, the stage panel is hidden here at once.
        if (!_isUseFadeIn)
        {
            _togglePanel.SetActive(false);
        }

        // Any scene change stops the timed special-list refresh by clearing
        // _nextUpdateSpecialPractices.
        SceneManager.instance.AddOnStartChangeScene(CancelUpdateSpecialPractices);

        // Footer updates refresh team band and event cheer; the subscription only happens if
        // CommonScene is already active.
        var commonScene = SceneManager.instance.GetActiveScene<CommonScene>();
        if (commonScene != null)
        {
            commonScene.onFooterInfoUpdated += OnFooterInfoUpdated;
        }
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // Parameters of any other type are ignored and leave the previous _sceneParam in place.
        if (sceneParam != null && sceneParam is SceneParam)
        {
            _sceneParam = (SceneParam)sceneParam;
        }
    }

    /// <summary>
    /// Runs before StartScene. base.InitAsync(onComplete) signals readiness, so every path reaches
    /// it: after a list fetch, including a failed one where the error is shown afterwards, or after
    /// re-rendering faces when the existing list is kept.
    /// </summary>
    public override void InitAsync(Action onComplete)
    {
        // 広告の残数を取得
        if (MyUserData.Instance.GetAdCount == -1)
        {
            CheckAdCount();
        }

        var practiceService = PracticeServiceGenerated.New();
        var practiceState = practiceService.GetState();
        // Previously selected facilities are dropped every time this scene initialises.
        practiceState.selectedUserFacilityIds = null;

        if (_sceneParam == null)
        {
            _sceneParam = new SceneParam{};
        }

        // A full rebuild happens on request or on the first visit; in the other branch no list is
        // fetched, so team band and cheers are copied from user data instead.
        if (_sceneParam.isResetList || !_isListInited)
        {
            PrepareList(
                onComplete: () => 
                {
                    base.InitAsync(onComplete);
                },
                onFailure: metadata =>
                {
                    base.InitAsync(onComplete);
                    SystemMessageManager.instance.HandleError(metadata);
                }
            );
        }
        else
        {
            practiceState.teamBand = MyUserData.Instance.teamBand;
            practiceState.teamEventCheers = MyUserData.Instance.teamEventCheers;

            RenderAvatarFaces(
                onComplete: () => 
                {
                    base.InitAsync(onComplete);
                });
        }
    }

    private void CheckAdCount()
    {
        // Requests ad counts with the argument 1. Success stores both counts in user data; failure
        // only opens a dialog and leaves the remaining count at -1, so the next InitAsync asks
        // again.
        AdServiceGenerated.New().AdCount(1, OnSuccessCheckCount, meta =>
            {
                DialogWindow.Open("發生例外", "無法取得次數");
            }
        );
    }

    /// <summary>
    /// Stores today's total and remaining counts; later InitAsync calls skip the request while the
    /// remaining count is not -1.
    /// </summary>
    private void OnSuccessCheckCount(int todayTotalTimes,int todayRemainingTimes)
    {
        MyUserData.Instance.GetAdTotal = todayTotalTimes;
        MyUserData.Instance.GetAdCount = todayRemainingTimes;

    }

    /// <summary>
    /// Expects PracticeSelectScene to be active, as its reference is used without a check. Takes
    /// over the back button, then either builds the requested list without slide animation or, when
    /// the list is kept, only refreshes asset bundle images.
    /// </summary>
    public override void StartScene()
    {
        _practiceSelectScene = SceneManager.instance.GetActiveScene<PracticeSelectScene>();
        _practiceSelectScene.SetBackButtonEvent(OnBackButtonClick);

        var practiceState = PracticeServiceGenerated.New().GetState();
        if (_sceneParam.isResetList || !_isListInited)
        {
            // Clearing area means no area is treated as expanded when the list is rebuilt.
            practiceState.area = null;

            if (_sceneParam.areaType.HasValue && _sceneParam.areaType.Value == AreaLargeData.AreaType.Special)
            {
                SetSpecialAreas(false);
            }
            else
            {
                SetNormalAreas(false);
            }
        }
        else
        {
            RefreshAssetBundleImages();
        }

        // The select scene's team band and cheers are refreshed on every start, whichever branch
        // ran above.
        _practiceSelectScene.SetTeamBand(practiceState.teamBand);
        _practiceSelectScene.SetEventCheer(practiceState.teamEventCheer);
        _practiceSelectScene.SetUserEventCheer(practiceState.GetEnableUserEventCheer(UserEventCheerLargeData.Type.LoveCard));

        base.StartScene();
    }

    /// <summary>
    /// 必要なリスト情報を用意する。
    /// </summary>
    private void PrepareList(SuccessDelegate onComplete, FailureDelegate onFailure)
    {
        // Fetches the practice list from the server into the shared state. On success it may
        // delete meteor resume data, then renders avatar faces before reporting completion, so
        // callers see both the new data and the face atlas. Failure skips face rendering and
        // passes the metadata straight through.
        PracticeServiceGenerated.New().List(
            onSuccess: ()=>
            {
                if (CheckForceDeleteResumeData())
                {
                    MeteorLogic.DeleteResumeData();
                    Debug.Log("Meteor Resume Data Delete");
                }

                RenderAvatarFaces(()=>
                {
                    onComplete();
                }
                );
            },
            onFailure: metadata=>
            {
                onFailure(metadata);
            }
        );
    }

    /// <summary>
    /// PracticeListのリフレッシュをする際に、強制的にメテオデータを削除する条件があるかを判定するメソッド.
    /// </summary>
    /// <returns>true: メテオデータの削除をする。</returns>
    bool CheckForceDeleteResumeData()
    {
        // True only when meteor practice data exists with isResumeDelete set; checked after each
        // successful list fetch.
        bool isForceDeleteResumeData = false;

        // MissionHubから遷移してきたかをチェック
        var practiceState = PracticeServiceGenerated.New().GetState();
        if (practiceState.meteorPracticeData != null && practiceState.meteorPracticeData.isResumeDelete)
        {
            isForceDeleteResumeData = true;
        }

        return isForceDeleteResumeData;
    }

    /// <summary>
    /// Polls each frame while the special list is shown. Once the clock reaches the stored time,
    /// the next time is computed before reloading, so the same moment does not trigger again;
    /// SetSpecialAreas then recomputes it from the fresh data.
    /// </summary>
    private void Update()
    {
        // 特殊練習の再描画判定
        if (_currentListType == AreaLargeData.AreaType.Special && _nextUpdateSpecialPractices.HasValue)
        {
            var nextUpdateSpecialPractices = _nextUpdateSpecialPractices.Value;
            if (DateTimeUtil.Now.CompareTo(nextUpdateSpecialPractices) >= 0)
            {
                _nextUpdateSpecialPractices = NextUpdateSpecialPracticeList();
                ReloadCurrentAreaList();
            }
        }
    }

    /// <summary>
    /// Refetches the list behind a loading indicator and rebuilds whichever list type is current,
    /// with a slide. It serves the timer, special area handlers as their reload callback, and taps
    /// whose data fails validation. The indicator is hidden on success and on failure.
    /// </summary>
    private void ReloadCurrentAreaList()
    {
        LoadingManager.instance.DisplayLoading();
        PrepareList(
            onComplete: () =>
            {
                if (_currentListType == AreaLargeData.AreaType.Special)
                {
                    SetSpecialAreas(true);
                }
                else
                {
                    SetNormalAreas(true);
                }

                LoadingManager.instance.HideLoading();
            },
            onFailure: metadata =>
            {
                SystemMessageManager.instance.HandleError(metadata);
                LoadingManager.instance.HideLoading();
            }
        );
    }

    /// <summary>
    /// Copies team band and cheers from user data into the practice state, then pushes them to
    /// event area cards, on the special list only, and to the select scene.
    /// </summary>
    private void OnFooterInfoUpdated()
    {
        var practiceState = PracticeServiceGenerated.New().GetState();
        practiceState.teamBand = MyUserData.Instance.teamBand;
        practiceState.teamEventCheers = MyUserData.Instance.teamEventCheers;

        if (_currentListType == AreaLargeData.AreaType.Special)
        {
            foreach (var item in _practiceAreaList.items)
            {
                if (item is PracticeListEventAreaItem)
                {
                    ((PracticeListEventAreaItem)item).UpdateEventCheer();
                }
            }
        }

        // UI 群の更新
        if (_practiceSelectScene != null)
        {
            _practiceSelectScene.SetTeamBand(practiceState.teamBand);
            _practiceSelectScene.SetEventCheer(practiceState.teamEventCheer);
        }
    }

    /// <summary>
    /// Used when the list is kept between visits: re-applies images on area items and on each stage
    /// item without rebuilding them.
    /// </summary>
    private void RefreshAssetBundleImages()
    {
        _practiceAreaList.RefreshAssetBundleImages();

        // Each stage item is cast to PracticeListStageItem, the prefab set for this list in Awake.
        foreach (var item in _practiceStageList.items)
        {
            ((PracticeListStageItem)item).SetItemImage();
        }
    }

    /// <summary>
    /// Plays a guide line matching what is on screen: the stage line while an area is expanded,
    /// otherwise the area line. Returns early during a fade or while this object is inactive in the
    /// hierarchy, since it is also passed as the completion of avatar changes.
    /// </summary>
    private void AutoQuestAreaOrStage()
    {
        if (_fadeObject.isFading || !gameObject.activeInHierarchy)
        {
            return;
        }

        if (_practiceAreaList.isExpanding)
        {
            QuestStage();
        }
        else
        {
            QuestArea();
        }
    }

    // エリアのセリフ
    private void QuestArea()
    {
        // With no current cutie, or no line for it, an empty line is played.
        var cutieSerifData = MyUserData.Instance.GetCurrentCutieData() != null ? MyUserData.Instance.GetCutieSerifData("practice_list_quest_area", MyUserData.Instance.GetCurrentCutieData().id) : null;
        var serif = cutieSerifData != null ? cutieSerifData.serif : string.Empty;

        if (_practiceSelectScene != null)
        {
            _practiceSelectScene.PlayMessage(serif);
        }
    }

    // ステージのセリフ
    private void QuestStage()
    {
        // Line priority: the expanded area's own serif; else a cutie line keyed by
        // practice_list_cycling_area for a cycling event area or practice_list_quest_stage
        // otherwise; else an empty string.
        string serif = string.Empty;
        var state = PracticeServiceGenerated.New().GetState();
        var area = state.area;
        if (area != null && !string.IsNullOrEmpty(area.serif))
        {
            serif = area.serif;
        }
        else
        {
            var questType = "practice_list_quest_stage";
            if (area != null && area.isEvent)
            {
                var eventData = area.eventData;
                if (eventData != null && eventData.type == Const.EventType.Cycling)
                {
                    questType = "practice_list_cycling_area";
                }
            }

            var cutieSerifData = MyUserData.Instance.GetCurrentCutieData() != null ? MyUserData.Instance.GetCutieSerifData(questType, MyUserData.Instance.GetCurrentCutieData().id) : null;
            serif = cutieSerifData != null ? cutieSerifData.serif : string.Empty;
        }

        if (_practiceSelectScene != null)
        {
            _practiceSelectScene.PlayMessage(serif);
        }
    }

    /// <summary>
    /// Switches to the normal list with a slide and shows the player's current cutie, whose
    /// completion then plays the area or stage line.
    /// </summary>
    private void OnNormalPracticeButtonClick()
    {
        SetNormalAreas(true);
        ShowDefaultCutieAvatar(AutoQuestAreaOrStage);
    }

    private void OnSpecialPracticeButtonClick()
    {
        SetSpecialAreas(true);
        ShowDefaultCutieAvatar(AutoQuestAreaOrStage);
    }

    /// <summary>
    /// Builds the normal list: hides the stage panel, resets the container, swaps sprites and root
    /// objects, then sorts and filters area statuses into item params. CoSetAreaList fills the
    /// container on a later frame, but _currentListType is set at once.
    /// </summary>
    private void SetNormalAreas(bool isSlide)
    {
        // Hiding the panel and resetting the container first closes any expanded area when the
        // list type changes.
        _togglePanel.SetActive(false);
        _practiceAreaList.Reset();

        _frameTitle.spriteName = "board_ttl_normal";
        _toggleListBackground.spriteName = "list_scroll_bg";
        foreach (var frameBackground in _frameBackgrounds)
        {
            frameBackground.spriteName = "board_img_paper1";
        }

        _normalAreaObject.SetActive(true);
        _specialAreaObject.SetActive(false);

        SetupGlobalNavi();
        ShowMenuButtonEventInfo();

        var practiceState = PracticeServiceGenerated.New().GetState();
        var areaStatuses = practiceState.GetAreaStatus(AreaLargeData.AreaType.Normal);
        // Sorting must come before filtering, because FilterNormalAreas decides each area from its
        // predecessor in sorted order.
        areaStatuses.Sort(SortArea);
        areaStatuses = FilterNormalAreas(areaStatuses);

        _areaItemParams = new List<PracticeListAreaItemBase.AreaItemParam>();
        foreach (var areaStatus in areaStatuses)
        {
            var areaItemParam = new PracticeListAreaItemBase.AreaItemParam(areaStatus);
            _areaItemParams.Add(areaItemParam);
        }

        StartCoroutine(CoSetAreaList(isSlide));

        _currentListType = AreaLargeData.AreaType.Normal;
    }

    /// <summary>
    /// 通常練習右上のリボンと遊興信条の表示
    /// </summary>
    private void ShowMenuButtonEventInfo()
    {
        var state = PracticeServiceGenerated.New().GetState();
        var eventAreas = state.GetCanPracticeEventAreas();
        bool canInheritedTeamCheerCount = eventAreas.Count > 0;

        _menuButtonEventNotify.SetActive(canInheritedTeamCheerCount);

        EventItemLargeData teamCheerItem = null;
        foreach (var eventArea in eventAreas)
        {
            var eventItem = MasterDataManager.GetEventItem(eventArea.eventId.Value, EventItemLargeData.Type.EventCheer);
            if (eventItem != null)
            {
                teamCheerItem = eventItem;
                break;
            }
        }

        if (teamCheerItem != null)
        {
            _menuButtonEventCheer.Setup(state.teamEventCheer);
        }
        else
        {
            _menuButtonEventCheer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 特殊練習リストの設定を行う。
    /// </summary>
    private void SetSpecialAreas(bool isSlide)
    {
        _togglePanel.SetActive(false);
        _practiceAreaList.Reset();

        _toggleListBackground.spriteName = "list_scroll_bg_special";
        _frameTitle.spriteName = "board_ttl_special";
        foreach (var frameBackground in _frameBackgrounds)
        {
            frameBackground.spriteName = "board_img_paper2";
        }

        _normalAreaObject.SetActive(false);
        _specialAreaObject.SetActive(true);

        SetupGlobalNavi();

        var state = PracticeServiceGenerated.New().GetState();

        _areaItemParams = new List<PracticeListAreaItemBase.AreaItemParam>();
        // The handler map is recreated on every call, so OnClickArea only routes to handlers added
        // by the latest build.
        _specialAreas = new Dictionary<PracticeListAreaItemBase.AreaItemType, PracticeSpecialAreaItemBase>();

        // 固定のもの
        // チーム練習
        if (state.teamMultiRaids != null)
        {
            PracticeSpecialAreaTeamRaid.AddAreaItem(_areaItemParams, _specialAreas);
        }

        // チーム釣り大会
        if (state.fishingPracticeData != null)
        {
            PracticeSpecialAreaFishing.AddAreaItem(_areaItemParams, _specialAreas);
        }

        // チーム日本一決定戦練習
        if (state.showdownPracticeData != null)
        {
            PracticeSpecialAreaTeamShowdown.AddAreaItem(_areaItemParams, _specialAreas);
        }

        // 兵団練習
        if (state.corpsPracticeData != null)
        {
            PracticeSpecialAreaCorps.AddAreaItem(_areaItemParams, _specialAreas);
        }

        //デュエル
        if (state.duelPracticeData != null)
        {
            PracticeSpecialAreaDuel.AddAreaItem(_areaItemParams, _specialAreas);
        }

        //大災害
        if (state.meteorPracticeData != null)
        {
            PracticeSpecialAreaMeteor.AddAreaItem(_areaItemParams, _specialAreas);

        }

        //ダンジョン
        if (state.dungeonPracticeData != null)
        {
            PracticeSpecialAreaDungeon.AddAreaItem(_areaItemParams, _specialAreas);
        }

        var areaStatuses = state.GetAreaStatus(AreaLargeData.AreaType.Special);
        // Only practicable areas are kept, so closed special areas are not listed; the refresh
        // timer rebuilds the list when a scheduled one starts.
        areaStatuses = FilterSpecialAreas(areaStatuses);
        areaStatuses.Sort(SortArea);
        foreach (var areaStatus in areaStatuses)
        {
            var areaItemParam = new PracticeListAreaItemBase.AreaItemParam(areaStatus);
            _areaItemParams.Add(areaItemParam);
        }

        StartCoroutine(CoSetAreaList(isSlide));

        _currentListType = AreaLargeData.AreaType.Special;

        // Recomputed after every special build so the timer follows the newly fetched data.
        _nextUpdateSpecialPractices = NextUpdateSpecialPracticeList();
    }

    /// <summary>
    /// 開放中エリアを先に、次に解放時間が早いもの
    /// 開放中のものが同じ場合は、解放時間が直近のものを先に。
    /// </summary>
    private int SortArea(AreaStatusDataEntity a, AreaStatusDataEntity b)
    {
        var canPracticeA = a.CanPractice();
        var canPracticeB = b.CanPractice();
        if (canPracticeA != canPracticeB)
        {
            return canPracticeA ? -1 : 1;
        }

        var orderA = a.GetAreaData().sortOrder;
        var orderB = b.GetAreaData().sortOrder;
        
        if (orderA != orderB)
        {
            return orderA.CompareTo(orderB);
        }

        var endAtCompare = a.endAt.CompareTo(b.endAt);
        if (endAtCompare != 0)
        {
            return endAtCompare;
        }
        return a.areaId.CompareTo(b.areaId);
    }

    /// <summary>
    /// Clears the container, waits one frame, then sets the items. With isSlide the scroll is reset
    /// to the top and a left slide plays; otherwise Set is called with its flag true. Faces use
    /// whatever atlas RenderAvatarFaces last produced, and the clear shield blocks input from the
    /// clear until the items are set.
    /// </summary>
    IEnumerator CoSetAreaList(bool isSlide)
    {
        // リストにスクロール領域更新のためのアニメーションをさせているので
        // シールドを出しておく（次にスクロール領域の直接的な更新処理が走るまでのシールド）
        ShieldManager.instance.DisplayClearShield();
        _practiceAreaList.Clear();

        yield return null;

        if (isSlide)
        {
            _practiceAreaList.Set(_areaItemParams, false);
            _practiceAreaList.SetScrollValue(Vector2.zero);
            _practiceAreaList.StartSlide(SlideObject.SlideDirection.Left, 4);
        }
        else
        {
            _practiceAreaList.Set(_areaItemParams, true);
        }

        _practiceAreaList.RenderAvatarFaces(_faceAtlas);

        _isListInited = true;

        ShieldManager.instance.HideClearShield();
    }

    /// <summary>
    /// Keeps the first area, then each later one that has an unlock stage or whose predecessor in
    /// the input can be practised. Example, sorted A open, B closed, C closed, D closed with unlock
    /// stage: A kept as first, B kept since A is open, C dropped, D kept for its unlock stage. So
    /// the list shows open areas plus the next closed one.
    /// </summary>
    List<AreaStatusDataEntity> FilterNormalAreas(List<AreaStatusDataEntity> areas)
    {
        var result = new List<AreaStatusDataEntity>();
        for (int i = 0; i < areas.Count; i++)
        {
            var area = areas[i];
            if (i == 0)
            {
                result.Add(area);
            }
            else
            {
                var previousArea = areas[i - 1];
                if (area.HasUnlockStage() || previousArea.CanPractice())
                {
                    result.Add(area);
                }
            }
        }
        return result;
    }

    List<AreaStatusDataEntity> FilterSpecialAreas(List<AreaStatusDataEntity> areas)
    {
        var result = new List<AreaStatusDataEntity>();
        for (int i = 0; i < areas.Count; i++)
        {
            var area = areas[i];
            if (area.CanPractice())
            {
                result.Add(area);
            }
        }
        return result;
    }

    /// <summary>
    /// Collects pair-training players from every area status and renders their faces into one
    /// atlas. With no players onComplete runs at once and _faceAtlas keeps its old value; otherwise
    /// it runs once RenderManager returns the atlas.
    /// </summary>
    private void RenderAvatarFaces(CanFadeSceneRoot.OnComplete onComplete)
    {
        var state = PracticeServiceGenerated.New().GetState();
        var animationDatas = new List<PlayerAvatarAnimationData>{};
        foreach (var areaStatus in state.areaStatuses)
        {
            foreach (var pairTrainingPlayer in areaStatus.pairTrainingPlayers)
            {
                var playerAnimationData = PlayerAvatarAnimationData.Create(pairTrainingPlayer);
                animationDatas.Add(playerAnimationData);
            }
        }

        if (animationDatas.Count == 0)
        {
            if (onComplete != null)
            {
                onComplete();
            }

            return;
        }

        RenderManager.instance.RenderAvatarFaces(
            callback: (faceAtlas)=>
            {
                _faceAtlas = faceAtlas;

                if (onComplete != null)
                {
                    onComplete();
                }
            },
            dataList: animationDatas
        );
    }

    /// <summary>
    /// 練習リストのアイテムをクリックした際のイベントハンドラ。
    /// </summary>>
    private void OnClickArea(ToggleListItem.ToggleItemParam toggleParam)
    {
        var itemParam = (PracticeListAreaItemBase.AreaItemParam)toggleParam;
        var areaItemType = itemParam.areaItemType;
        switch (areaItemType)
        {
            case PracticeListAreaItemBase.AreaItemType.PracticeArea:
                OnSelectPracticeArea(toggleParam);
                break;

            default:
                if (_specialAreas != null && _specialAreas.ContainsKey(itemParam.areaItemType))
                {
                    var area = _specialAreas[itemParam.areaItemType];
                    area.OnSelectArea(toggleParam, OnSelectSpecialAreaSuccess, ReloadCurrentAreaList);
                }
                else
                {
                    Debug.LogError("OnClickArea() 例外: " + itemParam.areaItemType);
                }
                break;
        }
    }

    /// <summary>
    /// 通常練習エリアをタップした際
    /// </summary>
    private void OnSelectPracticeArea(ToggleListItem.ToggleItemParam toggleParam)
    {
        if (_practiceAreaList.isExpanding)
        {
            CollapsePracticeArea(toggleParam.index);
        }
        else
        {
            var areaStatus = (AreaStatusDataEntity)toggleParam.val;
            ExpandPracticeArea(toggleParam.index, areaStatus);
        }
    }

    /// <summary>
    /// 特殊練習エリアをタップした際
    /// </summary>
    /// <param name="nextSceneType"></param>
    private void OnSelectSpecialAreaSuccess(PracticeListScene.NextSceneType nextSceneType)
    {
        _practiceSelectScene.SetBackButtonEvent(null);
        _nextSceneType = nextSceneType;

        if (_nextSceneType != NextSceneType.None)
        {
            _isUseFadeOut = true;
            Remove(false);
        }
    }

    /// <summary>
    /// 練習リストを展開する.
    /// </summary>
    private void ExpandPracticeArea(int index, AreaStatusDataEntity areaStatus)
    {
        ShieldManager.instance.DisplayClearShield();
        StartCoroutine(CoExpandArea(index, areaStatus));
    }

    IEnumerator CoExpandArea(int index, AreaStatusDataEntity areaStatus)
    {
        // The panel is made active at an off-screen position so it stays out of view while the
        // stage list is built; its origin is restored just before expanding.
        _togglePanel.localPosition = new Vector3(2000, 1000, 0);
        _togglePanel.SetActive(true);

        if(!IsValidData(areaStatus))
        {
            ReloadCurrentAreaList();
            ShieldManager.instance.HideClearShield();
            yield break;
        }

        var state = PracticeServiceGenerated.New().GetState();
        var areaData = areaStatus.GetAreaData();
        // Setting state.area marks this area as expanded; QuestStage reads it and
        // CollapsePracticeArea clears it.
        state.area = areaData;

        _practiceStageList.Clear();

        yield return null;
        var practices = state.GetPracticeStatuses(areaData.id);
        var stageListParams = new List<ListItemParam>();
        foreach (var practice in practices)
        {
            var param = new ListItemParam(practice, OnSelectPracticeStage);
            stageListParams.Add(param);
        }
        _practiceStageList.Set<PracticeListStageItem>(stageListParams, true);

        // Scroll target: the first New stage, else the stage before the first Locked one, else the
        // last stage. For example, other, other, Locked gives 1; a list starting Locked gives -1
        // and one starting New gives 0, both falling to the reset-to-top branch below, as does an
        // empty list (-1).
        var scrollIndex = 0;
        var indexFound = false;
        for (int i = 0; i < practices.Count; i++)
        {
            if (practices[i].status == PracticeStatusExt.Status.New)
            {
                scrollIndex = i;
                indexFound = true;
                break;
            }
            else if (practices[i].status == PracticeStatusExt.Status.Locked)
            {
                scrollIndex = i - 1;
                indexFound = true;
                break;
            }
        }

        if (!indexFound)
        {
            scrollIndex = practices.Count - 1;
        }

        if (0 < scrollIndex && scrollIndex < _practiceStageList.Count)
        {
            _practiceStageList.ScrollToItem(scrollIndex);
        }
        else
        {
            _practiceStageList.SetScrollValue(Vector2.zero); // 一件もない場合はまずいかもしれないが・・・
        }

        // Restored before both expand animations start; the panel's expand completion calls
        // OnExpandAreaComplete.
        _togglePanel.localPosition = _togglePanelOriginPosition;
        _practiceAreaList.Expand(index);
        _togglePanel.Expand(index);

        // The avatar beside the stages is the area's NPC or cutie when it has a character, else
        // the player's current cutie; each change then plays the stage line. A missing master
        // record logs and stops, leaving the previous avatar.
        var characterType = Const.CharacterType.None;
        if (areaData.hasCharacter)
        {
            characterType = (Const.CharacterType)areaData.characterType.Value;
        }

        switch (characterType)
        {
            case Const.CharacterType.Npc:
                var npcData = MasterDataManager.GetNpc(areaData.characterId.Value);

                if (npcData == null)
                {
                    Debug.LogError("npcData為null");
                    yield break;
                }

                var npcAnimationData = npcData.avatarAnimationData;
                _practiceSelectScene.ChangeCutieAvatar(npcAnimationData, AutoQuestAreaOrStage);
                break;

            case Const.CharacterType.Cutie:
                var cutieData = MasterDataManager.GetCutie(areaData.characterId.Value);

                if (cutieData == null)
                {
                    Debug.LogError("cutieData為null");
                    yield break;
                }

                var cutieAnimationData = cutieData.avatarAnimationData;
                _practiceSelectScene.ChangeCutieAvatar(cutieAnimationData, AutoQuestAreaOrStage);
                break;

            default:
                var currentCutieData = MyUserData.Instance.GetCurrentCutieData();
                if (currentCutieData == null)
                {
                    Debug.LogError("currentCutieData為null");
                }
                else
                {
                    var animationData = MyUserData.Instance.GetCurrentCutieData().avatarAnimationData;
                    _practiceSelectScene.ChangeCutieAvatar(animationData, AutoQuestAreaOrStage);
                }
                break;
        }
    }

    /// <summary>
    /// Shows the player's current cutie and runs onComplete after the avatar change; with no
    /// current cutie it logs an error and onComplete never runs.
    /// </summary>
    private void ShowDefaultCutieAvatar(CanFadeSceneRoot.OnComplete onComplete = null)
    {
        var cutieData = MyUserData.Instance.GetCurrentCutieData();
        if (cutieData == null)
        {
            Debug.LogError("cutieAnimationData is null!");
            return;
        }

        var animationData = cutieData.avatarAnimationData;
        _practiceSelectScene.ChangeCutieAvatar(animationData, () =>
            {
                if (onComplete != null)
                {
                    onComplete();
                }
            }
        );
    }

    /// <summary>
    /// Runs when the panel finishes expanding: refreshes the navi for the expanded state and
    /// releases input.
    /// </summary>
    private void OnExpandAreaComplete()
    {
        SetupGlobalNavi();
        ShieldManager.instance.HideClearShield();
    }

    /// <summary>
    /// 練習リストを折りたたむ。
    /// </summary>
    private void CollapsePracticeArea(int index)
    {
        ShieldManager.instance.DisplayClearShield();
        _practiceAreaList.Collapse();
        _togglePanel.Collapse(index);

        var state = PracticeServiceGenerated.New().GetState();
        state.area = null;

        ShowDefaultCutieAvatar(AutoQuestAreaOrStage);
    }

    private void OnCollapseComplete()
    {
        SetupGlobalNavi();
        ShieldManager.instance.HideClearShield();
    }

    /// <summary>
    /// Stage tap handler bound to each item in CoExpandArea. Invalid data triggers a full reload.
    /// An open area with an unlocked stage proceeds through GoNext; otherwise a dialog shows the
    /// lock reason, and closing it rebuilds the special list when a special area was closed.
    /// </summary>
    private void OnSelectPracticeStage(object obj)
    {
        var state = PracticeServiceGenerated.New().GetState();
        var practiceStatus = (PracticeStatusEntity)obj;

        if (!IsValidData(practiceStatus))
        {
            ReloadCurrentAreaList();
            return;
        }

        var practiceData = practiceStatus.GetPractice();
        var areaStatus = state.GetAreaStatus(practiceData.areaId);
        var areaData = state.GetAreaData(practiceData.areaId);

        if (practiceData == null || areaStatus == null || areaData == null)
        {
            Debug.LogError("練習資料practiceData, areaState或areaData為null");
            return;
        }

        // isOpen is captured now, so the dialog's close callback uses the state at tap time.
        bool isLocked = practiceStatus.status == PracticeStatusExt.Status.Locked;
        bool isOpen = areaStatus.IsOpen();
        if (isOpen && !isLocked)
        {
            GoNext(practiceData);
        }
        else
        {
            var lockedInfo = practiceStatus.GetLockedInfo();
            var closeButton = new Button.ButtonParams("btn_txt_close");
            DialogWindow.Open(lockedInfo.title, lockedInfo.message, closeButton, null, () =>
            {
                // 日付が変わって練習リストかわった？
                if (areaData.type == AreaLargeData.AreaType.Special && !isOpen)
                {
                    SetSpecialAreas(true);
                }
            });
        }
    }

    /// <summary>
    /// 特殊練習の更新のチェック.
    /// 一つでも開放時間があること。
    /// </summary>
    private DateTime? NextUpdateSpecialPracticeList()
    {
        var state = PracticeServiceGenerated.New().GetState();
        var specialAreas = state.GetAreaStatus(AreaLargeData.AreaType.Special);

        //デフォルトではnullを登録
        DateTime? minValidStartAt = null;

        foreach (var areaStatus in specialAreas)
        {
            if (!areaStatus.IsOpen() && areaStatus.HasUnlockStage() && areaStatus.startAt > DateTimeUtil.Now)
            {
                //次の日付がnullならチャレンジ
                if (!minValidStartAt.HasValue || minValidStartAt.Value.CompareTo(areaStatus.startAt) > 0)
                {
                    minValidStartAt = areaStatus.startAt;
                }
            }
        }

        return minValidStartAt;
    }

    private void CancelUpdateSpecialPractices()
    {
        _nextUpdateSpecialPractices = null;
    }

    /// <summary>
    /// After fade-in: plays the guide line, shows the change-player button, and runs the unlock
    /// flow. An unlock story plays first and then the unlock popup; with only unlock stages the
    /// popup opens directly.
    /// </summary>
    protected override void OnFadeInComplete()
    {
        AutoQuestAreaOrStage();

        _practiceSelectScene.ShowChangePlayerButton();

        // ストーリー開放分岐エリアに遷移してきていた場合の自動遷移処理
        var state = PracticeServiceGenerated.New().GetState();
        if (state.HasUnlockStory())
        {
            PlayUnlockStageSerif();
        }
        else if (state.HasUnlockStages())
        {
            OpenUnlockStagePopup();
        }

        base.OnFadeInComplete();
    }

    /// <summary>
    /// 開放分岐練習のセリフを読みだす。
    /// </summary>
    private void PlayUnlockStageSerif()
    {
        var state = PracticeServiceGenerated.New().GetState();
        TalkScene.Open(state.eventPracticeUnlockStory, () =>
        {
            // The story is cleared once played, before the popup is opened.
            state.eventPracticeUnlockStory = null;
            OpenUnlockStagePopup();
        });
    }

    /// <summary>
    /// 開放分岐練習の開放練習を案内するポップアップを出現させる。
    /// </summary>
    private void OpenUnlockStagePopup()
    {
        var state = PracticeServiceGenerated.New().GetState();
        if (!state.HasUnlockStages())
        {
            return;
        }

        string newPracticeNames = string.Empty;
        var messageTitle = Localization.instance.Get("practice_list_unlock_practice_name");
        foreach (var practice in state.eventUnlockPractices)
        {
            // Formatted names are appended without a separator, so any spacing comes from the
            // template.
            var message = string.Format(messageTitle, practice.name);
            newPracticeNames += message;
        }

        var title = Localization.instance.Get("practice_list_unlock_practice_title");
        var unlockPracticeMessage = Localization.instance.Get("practice_list_unlock_practice_message");
        unlockPracticeMessage = string.Format(unlockPracticeMessage, newPracticeNames);

        state.eventUnlockPractices = null;

        var closeButton = new Button.ButtonParams("btn_txt_close");
        DialogWindow.Open(title, unlockPracticeMessage, closeButton);
    }

    /// <summary>
    /// Cycling practice types take the cycling route instead; any other type is stored as the
    /// selected practice and the scene fades out so PracticeFacilityScene is added.
    /// </summary>
    private void GoNext(PracticeLargeData data)
    {
        if (data.type == PracticeLargeData.Type.Cycling || data.type == PracticeLargeData.Type.CyclingLock)
        {
            OpenCyclingEvent(data);
            return;
        }

        _practiceSelectScene.SetBackButtonEvent(null);

        PracticeServiceGenerated.New().SetPractice(data);
        _nextSceneType = NextSceneType.Facility;
        _isUseFadeOut = true;
        Remove(false);
    }

    /// <summary>
    /// Sets up cycling for the area's event with the current practice player and practice id, then
    /// transitions straight to CyclingMainScene. _nextSceneType is None so OnFadeOutComplete adds
    /// nothing. A missing area logs and returns after the back button has already been detached.
    /// </summary>
    private void OpenCyclingEvent(PracticeLargeData data)
    {
        _nextSceneType = NextSceneType.None;
        _practiceSelectScene.SetBackButtonEvent(null);

        var state = PracticeServiceGenerated.New().GetState();
        var cyclingAreaData = state.GetAreaData(data.areaId);
        if (cyclingAreaData == null)
        {
            Debug.LogError("AreaData為null!");
            return;
        }

        CyclingLogic.Setup(cyclingAreaData.eventId.Value, MyUserData.Instance.practicePlayer, data.id);

        StartTransition(() =>
        {
            SceneManager.instance.ChangeScene<CyclingMainScene>();
        });
    }

    /// <summary>
    /// Back order: collapse an expanded area first, then return to the linking scene if
    /// canBackScene allows it, otherwise ask to quit the application.
    /// </summary>
    public void OnBackButtonClick()
    {
        if (_practiceAreaList.isExpanding)
        {
            CollapsePracticeArea(_practiceAreaList.selectedIndex);
        }
        else if (canBackScene)
        {
            SceneManager.instance.BackScene();
        }
        else
        {
            SystemMessageManager.instance.ConfirmApplicationQuit();
        }
    }

    /// <summary>
    /// Stops the refresh timer and hides the select scene's UI before the base removal, then
    /// restores the original cache type.
    /// </summary>
    public override void Remove(bool isChangeScene = false)
    {
        CancelUpdateSpecialPractices();

        if (_practiceSelectScene != null)
        {
            _practiceSelectScene.HideFukidashi();
            _practiceSelectScene.HideChangePlayerButton();
            _practiceSelectScene.HideTeamBandAndCheer();
        }

        base.Remove(isChangeScene);

        cacheType = _originCacheType;
    }

    /// <summary>
    /// Adds the scene chosen by GoNext or a special area handler; None adds nothing. The type is
    /// reset so a later fade-out does not add it again.
    /// </summary>
    protected override void OnFadeOutComplete()
    {
        switch (_nextSceneType)
        {
            case NextSceneType.Facility:
                SceneManager.instance.AddScene<PracticeFacilityScene>();
                break;
            case NextSceneType.Raid:
                SceneManager.instance.AddScene<PracticeTeamMultiRaidDetailScene>();
                break;
            case NextSceneType.TeamFishing:
                SceneManager.instance.AddScene<PracticeTeamFishingDetailScene>();
                break;
        }

        _nextSceneType = NextSceneType.None;

        base.OnFadeOutComplete();
    }

    /// <summary>
    /// Undoes each subscription made in Init; the footer handler is only removed if CommonScene is
    /// still active.
    /// </summary>
    public override void Format()
    {
        base.Format();
        _practiceAreaList.onItemClick -= OnClickArea;
        _togglePanel.onExpandComplete -= OnExpandAreaComplete;
        _togglePanel.onCollapseComplete -= OnCollapseComplete;

        SceneManager.instance.RemoveOnStartChangeScene(CancelUpdateSpecialPractices);

        var commonScene = SceneManager.instance.GetActiveScene<CommonScene>();
        if (commonScene != null)
        {
            commonScene.onFooterInfoUpdated -= OnFooterInfoUpdated;
        }
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }


    /// <summary>
    /// Checks that the status and its area master data both exist. An exception from GetAreaData
    /// leaves areaData null, and any exception during the check counts as invalid.
    /// </summary>
    private bool IsValidData(AreaStatusDataEntity areaStatus)
    {
        AreaLargeData areaData = null;

        try
        {
            areaData = areaStatus.GetAreaData();
        }
        catch { }

        try
        {
            return CheckAreaData(areaStatus, areaData);
        }
        catch {
            return false;
        }
    }

    /// <summary>
    /// On failure builds a log naming which object is null, the status's areaId when available, and
    /// every id in state.areas with null entries written as null, then reports it. Report results
    /// are ignored and do not change the return value.
    /// </summary>
    private bool CheckAreaData(AreaStatusDataEntity areaStatus, AreaLargeData areaData)
    {
        var isValid = areaStatus != null && areaData != null;

        if (!isValid)
        {
            var log = string.Format(
                "areaStatus != null? {0}, areaData: {1}"
                , areaStatus != null
                , areaData != null
            );

            if (areaStatus != null)
            {
                log += string.Format(
                    "\nareaStatus: areaId: {0}"
                    , areaStatus.areaId
                );
            }

            log += "\nPracticeState.areas: ";
            var state = PracticeServiceGenerated.New().GetState();
            if (state.areas != null)
            {
                foreach (var area in state.areas)
                {
                    if (area != null)
                    {
                        log += area.id + ", ";
                    }
                    else {
                        log += "null, ";
                    }
                }
            }

            var userId = MyUserData.Instance.id;
            ErrorServiceGenerated.New().Report("game_logic", null, log, null, "PracticeListScene.IsValidData()", userId,
                onSuccess: () =>
                {
                },
                onFailure: metadata =>
                {
                }
            );
        }

        return isValid;
    }


    /// <summary>
    /// Validates a stage through its practice status, practice master data, area status and area
    /// data. An exception during lookup leaves the remaining values null; the practice check runs
    /// first, and the area check is skipped when it fails.
    /// </summary>
    private bool IsValidData(PracticeStatusEntity practiceStatus)
    {
        PracticeLargeData practiceData = null;
        AreaStatusDataEntity areaStatus = null;
        AreaLargeData areaData = null;

        try
        {
            var state = PracticeServiceGenerated.New().GetState();
            practiceData = practiceStatus.GetPractice();
            areaStatus = state.GetAreaStatus(practiceData.areaId);
            areaData = state.GetAreaData(practiceData.areaId);
        }
        catch { }

        try
        {
            return CheckPracticeData(practiceStatus, practiceData) && CheckAreaData(areaStatus, areaData);
        }
        catch {
            return false;
        }
    }

    /// <summary>
    /// Same reporting scheme as CheckAreaData, listing ids from state.practices instead.
    /// </summary>
    private bool CheckPracticeData(PracticeStatusEntity practiceStatus, PracticeLargeData practiceData)
    {
        var isValid = practiceStatus != null && practiceData != null;

        if (!isValid)
        {
            var log = string.Format(
                "practiceStatus != null? {0}, practiceData: {1}"
                , practiceStatus != null
                , practiceData != null
            );

            if (practiceStatus != null)
            {
                log += string.Format(
                    "\npracticeStatus: practiceId: {0}"
                    , practiceStatus.practiceId
                );
            }

            log += "\nPracticeState.practices: ";
            var state = PracticeServiceGenerated.New().GetState();
            if (state.practices != null)
            {
                foreach (var practice in state.practices)
                {
                    if (practice != null)
                    {
                        log += practice.id + ", ";
                    }
                    else {
                        log += "null, ";
                    }
                }
            }

            var userId = MyUserData.Instance.id;
            ErrorServiceGenerated.New().Report("game_logic", null, log, null, "PracticeListScene.IsValidData()", userId,
                onSuccess: () =>
                {
                },
                onFailure: metadata =>
                {
                }
            );
        }

        return isValid;
    }
}
