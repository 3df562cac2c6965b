/*
 * Runs the screen for moving bats, gloves and spikes between the player's carried items and one
 * cabinet, in either a deposit mode or a remove mode held in _isPutIn. A SceneParam passed to
 * InitWithParam supplies the cabinet id, name, starting mode and per-type amount and capacity;
 * these values back the header counts and the capacity checks. The list on screen comes from the
 * player's carried items in deposit mode and from the cabinet service's cached state in remove
 * mode, and that cache is refetched per type when its refresh flag is set. Taps either open an
 * item dialog or, in multi-select mode, add items to _selectedItemList, which holds up to 20
 * entries across tabs. OnTapDeposit or OnTapRemove sends that list to the service, and on success
 * the completion window's close handler clears the selection and rebuilds counts and list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

using Beltelio;
using Beltelio.Util;
using Holoville.HOTween;

using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;

/// <summary>
/// 収納庫一覧画面（倉庫・ロッカー共通）
/// </summary>
public class CabinetScene : SceneRoot
{
    #region 定数　列挙

    /// <summary>
    /// Storage key shared by LoadSettingDict in Awake and SaveSetting in OnSelectSort, so each item
    /// type's sort and filter choice is read back on the next visit under the same key.
    /// </summary>
    private const string _sortSaveKey = "equip";            // ゲームアイテムのソート設定の保存キー

    /// <summary>
    /// Length in seconds of both position tweens in CoChangeSelectMode; the clear shield stays up
    /// for roughly this long on each mode change.
    /// </summary>
    private const float _changeSelectModeDuration = 0.4f;   // モード変更時のアニメーション時間

    #endregion // 定数　列挙

    #region パラメータ　変数

    // 倉庫の情報
    public class CabinetValue
    {
        /// <summary>
        /// CabinetValue is a class, so every reference returned by GetCabinetValue is the same
        /// object held in _param; OpenCabinetUseCompleteWindow changes amount through such a
        /// reference, and later header updates show the new number. Capacity is set only here.
        /// </summary>
        public CabinetValue(int amount, int capacity)
        {
            this.amount = amount;
            this.capacity = capacity;
        }

        // 現在の所持数
        public int amount { get; set; }
        // 収納上限数
        public int capacity { get; private set; }
    }

    // シーン遷移時に受け取るパラメータ
    public class SceneParam
    {
        /// <summary>
        /// isPutIn here is only the starting mode; after InitWithParam the scene keeps its own
        /// _isPutIn, which the mode change button flips without touching this object.
        /// </summary>
        public SceneParam(long cabinetId, string cabinetName, bool isPutIn, CabinetValue batCabinet, CabinetValue gloveCabinet, CabinetValue spikeCabinet)
        {
            this.cabinetId = cabinetId;
            this.cabinetName = cabinetName;
            this.isPutIn = isPutIn;
            this.batCabinet = batCabinet;
            this.gloveCabinet = gloveCabinet;
            this.spikeCabinet = spikeCabinet;
        }

        // 倉庫のID
        public long cabinetId { get; private set; }
        // 倉庫の名前
        public string cabinetName { get; private set; }
        // 存放：true　取出：false
        public bool isPutIn { get; private set; }
        // バットの倉庫情報
        public CabinetValue batCabinet { get; private set; }
        // グローブの倉庫情報
        public CabinetValue gloveCabinet { get; private set; }
        // スパイクの倉庫情報
        public CabinetValue spikeCabinet { get; private set; }
    }
    /// <summary>
    /// Stays null until InitWithParam receives a SceneParam; GetHeader, GetCabinetValue, the
    /// service calls and the capacity checks all dereference it.
    /// </summary>
    private SceneParam _param;

    [SerializeField] private Transform _gameItemHavingRoot;                 // 所持数のルートのオブジェクト
    [SerializeField] private NumberImage _gameItemHavingAmount;             // 所持数
    [SerializeField] private Transform _gameItemInCabinetRoot;              // 倉庫数のルートのオブジェクト
    [SerializeField] private NumberImage _gameItemInCabinetAmount;          // 倉庫数
    /// <summary>
    /// Its color is switched between a blue and an orange shade by SetBackgroundsColor, depending
    /// on the mode.
    /// </summary>
    [SerializeField] private UIWidget _amountArrow;                         // 枠線の矢印の色設定に利用

    [SerializeField] private AutoLoadListContainer _cabinetItemList;        // アイテムのリスト
    [SerializeField] private TabController _tabController;                  // タブ
    [SerializeField] private GameItemListSettingFooter _settingFooter;      // ソート設定ボタンのフッター

    [SerializeField] private Transform _multiSelectButtonRoot;              // 複数選択時に表示される「選択」ボタンのルート
    [SerializeField] private Transform _multiSelectRoot;                    // 複数選択ウィンドウに持たすコンテナのルート
    [SerializeField] private TweenScale _selectEffectScale;                 // 選択エフェクトのスケールの参照元
    /// <summary>
    /// Shows the selection as "count/20", e.g. "7/20", updated on every toggle in OnSelectListItem
    /// and by SetMultiSelectNumber.
    /// </summary>
    [SerializeField] private NumberImage _selectedCount;                    // 複数選択したアイテムの数
    /// <summary>
    /// In deposit mode this shows carried count over the carry limit, in remove mode the current
    /// tab's cabinet amount over its capacity; see SetMultiSelectNumber.
    /// </summary>
    [SerializeField] private NumberImage _cabinetAmountInMultiSelect;       // 複数選択時の収納庫の残量

    [SerializeField] private GameObject _multiDepositButton;                // 複数選択：存放（Depositを略し、「Depo」）ボタン
    [SerializeField] private GameObject _multiRemoveButton;                 // 複数選択：取出しボタン

    [SerializeField] private UILabel _cabinetModeChangeButtonLabel;         // モード切替えボタンのラベル

    [SerializeField] private GameObject _yellowBackground;                  // 背景の黄色いスプライト
    [SerializeField] private List<UISprite> _baseSprite;                    // 上部ヘッダー下部の設定する背景スプライトのList
    [SerializeField] private UISprite _headerColorSprite;                   // ヘッダーの色を設定するスプライト
    [SerializeField] private UISprite _tabButton;                           // メインタブボタンのスプライト
    [SerializeField] private UISprite _tabBar;                              // メインタブの下にあるスプライト（倉庫のタブでのみ必要）
    [SerializeField] private UIAtlas _windowButtonAtlas;                    // ウィンドウのボタンのアトラス
    [SerializeField] private UISprite _backButton;                          // 戻るボタンのスプライト
    [SerializeField] private UISprite _sortButton;                          // ソートボタンのスプライト
    [SerializeField] private UISprite _filterButton;                        // フィルターボタンのスプライト

    [SerializeField] private UILabel _noItemLabel;                          // アイテム無しの表示ラベル

    [SerializeField] private UISprite _multiSelectTag;                      // 複数選択時に倉庫/ロッカーのどちらから選択するかを表示

    /// <summary>
    /// Set only by OnTapMultiSelect and cleared only by OnTapCancelMultiSelect; it decides whether
    /// a row tap opens the item dialog or toggles the row's selection, and whether Update reapplies
    /// selection marks.
    /// </summary>
    private bool _isMultiSelectMode = false;                                // 複数選択モードかどうか

    // 現在のタブの倉庫情報
    private CabinetScene.CabinetValue GetCabinetValue()
    {
        // Any type other than glove or spike falls back to the bat values, matching
        // TabIndexToItemType, which maps any unknown tab index to bat.
        switch (_currentTabItemType)
        {
            case ItemBase.ItemType.Bat:
                return _param.batCabinet;
            case ItemBase.ItemType.Glove:
                return _param.gloveCabinet;
            case ItemBase.ItemType.Spike:
                return _param.spikeCabinet;
            default:
                return _param.batCabinet;
        }
    }

    /// <summary>
    /// Same mapping as the tab-based overload but for an explicit type, used where the selected
    /// items may belong to a tab other than the one shown.
    /// </summary>
    private CabinetScene.CabinetValue GetCabinetValue(ItemBase.ItemType itemType)
    {
        switch (itemType)
        {
            case ItemBase.ItemType.Bat:
                return _param.batCabinet;
            case ItemBase.ItemType.Glove:
                return _param.gloveCabinet;
            case ItemBase.ItemType.Spike:
                return _param.spikeCabinet;
            default:
                return _param.batCabinet;
        }
    }

    /// <summary>
    /// Holds one sort/filter setting per item type and is indexed with _currentTabItemType
    /// throughout; it is replaced by the loaded dictionary in Awake, before InitWithParam reads it
    /// for the footer.
    /// </summary>
    private Dictionary<ItemBase.ItemType, GameItemListSettingInfo> _currentGameItemSorts = new Dictionary<ItemBase.ItemType, GameItemListSettingInfo>();

    /// <summary>
    /// The two roots trade these positions: in normal mode the select button root sits at y 230 and
    /// the multi-select root at 0, and entering multi-select mode swaps them.
    /// </summary>
    private Vector3 _multiSelectShowPosition = new Vector3(0, 230.0f, 0);       // 画面下部から顔を覗かせる位置
    private Vector3 _multiSelectHidePosition = new Vector3(0, 0, 0);            // 隠れている位置

    /// <summary>
    /// In deposit mode the carried count sits left and the cabinet count right; in remove mode
    /// UpdateItemAmount swaps them, so the source of the move is on the left.
    /// </summary>
    private Vector3 _headerAmountLeft = new Vector3(-270.0f, 4.0f, 0);          // ヘッダー部分の中心からずらした左側の位置
    private Vector3 _headerAmountRight = new Vector3(-59.0f, 4.0f, 0);          // ヘッダー部分の中心からずらした右側の位置

    /// <summary>
    /// Cleared in InitAsync, so the completion calls in GetPullOutGameItemList run only if
    /// something sets it again.
    /// </summary>
    private Action _onCompleteInitAsync;                                    // 倉庫からロードが完了した際に行う処理

    /// <summary>
    /// Overwritten from the SceneParam in InitWithParam and flipped by OnTapChangeCabinetType;
    /// every mode-dependent sprite, label, list source and capacity rule reads this field.
    /// </summary>
    private bool _isPutIn = true;                                           // 存放：true　取出：false

    private ItemBase.ItemType _currentTabItemType
    {
        // Computed from the tab controller on each read, so every per-type lookup follows the tab
        // being shown at the moment of the call, including inside callbacks that run later.
        get { return TabIndexToItemType(_tabController.CurrentTab); }
    }
    /// <summary>
    /// Entries of all three types can be held at once while only one tab is shown; OnSelectListItem
    /// keeps it at 20 entries or fewer in multi-select mode, and deposit and remove send every
    /// entry.
    /// </summary>
    private List<UserItemBase> _selectedItemList = new List<UserItemBase>();    // 選択中のデータ

    /// <summary>
    /// タブの番号からアイテムの種類を取得
    /// </summary>
    private ItemBase.ItemType TabIndexToItemType(int index)
    {
        // Tab 0 is bat, 1 glove, 2 spike; Awake also uses this mapping to name tabs it adds, and
        // unknown indexes become bat.
        switch (index)
        {
            case 0:
                return ItemBase.ItemType.Bat;
            case 1:
                return ItemBase.ItemType.Glove;
            case 2:
                return ItemBase.ItemType.Spike;
            default:
                return ItemBase.ItemType.Bat;
        }
    }

    #endregion // パラメータ　変数

    #region 初期化/終了

    /// <summary>
    /// シーン初期化ウィンドウ名取得.
    /// </summary>
    public override string GetHeader()
    {
        // The deposit or remove header text is a localized format string, and the cabinet name
        // fills its first placeholder.
        string header = _isPutIn ? Localization.instance.Get("header_cabinet_deposit") : Localization.instance.Get("header_cabinet_remove");
        return string.Format(header, _param.cabinetName);
    }

    /// <summary>
    /// 下に表示する共通メニューの種類
    /// </summary>
    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.Empty;
    }

    /// <summary>
    /// Awake.
    /// </summary>
    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file gave the list its row prefab, held the bat, glove and spike tabs wired to OnSelectTab,
        // and wired the mode change button (its label's object) to OnTapChangeCabinetType.
        _cabinetItemList.SetListItemPrefab(Resources.Load<CabinetItemListItem>("CabinetItemListItem"));
        // Adds tabs until three exist, naming each from the enum name; with one tab already
        // present this adds "_tabGlove" and "_tabSpike".
        for (int i = _tabController.tabsCount; i < 3; i++) _tabController.AddLabelTabs("_tab" + TabIndexToItemType(i));
        // Registers this object and the OnSelectTab name as the receiver of tab changes, so
        // OnSelectTab runs with the chosen index.
        _tabController.SetReceiver(gameObject, "OnSelectTab");
        // An NGUI UIButtonMessage on the label's object sends OnTapChangeCabinetType to this scene
        // when tapped.
        UIButtonMessage modeChange = _cabinetModeChangeButtonLabel.gameObject.AddComponent<UIButtonMessage>(); modeChange.target = gameObject; modeChange.functionName = "OnTapChangeCabinetType";
        // as the scene file wired: the back, sort and filter buttons, the multi deposit and remove buttons, and the multi select's start and cancel
        WireTaps(new GameObject[] { _backButton.gameObject, _sortButton.gameObject, _filterButton.gameObject, _multiDepositButton, _multiRemoveButton },
            new string[] { "OnTapBack", "OnTapSortType", "OnTapSortOrder", "OnTapMultiDeposit", "OnTapMultiRemove" });
        WireTaps("OnTapMultiSelect", "OnTapCancelMultiSelect");
        // as the prefab did: the no-item label sat under the list's no-item root, shown only with it
        _noItemLabel.transform.parent = _cabinetItemList.NoItemRoot.transform;

        // Loads the saved per-type settings using the main player's fielding position; this must
        // run before InitWithParam, which indexes the dictionary for the footer.
        _currentGameItemSorts = GameItemListSettingInfo.LoadSettingDict(CabinetScene._sortSaveKey, MyUserData.Instance.mainPlayer.fieldingPositionType);

        // Starts in normal mode: the select button root visible and the multi-select root hidden.
        _multiSelectButtonRoot.localPosition = _multiSelectShowPosition;
        _multiSelectRoot.localPosition = _multiSelectHidePosition;
    }

    /// <summary>
    /// シーンの開始前のパラメータ初期化で呼ばれるメソッド(自動で呼ばれる)
    /// </summary>
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // A parameter that is not a SceneParam leaves _param null and skips footer, mode and
        // button setup entirely.
        if ((_param = sceneParam as SceneParam) == null)
        {
            return;
        }

        // フッターを初期化
        SpriteNameUtil.ColorType footerColorType = _param.isPutIn ? SpriteNameUtil.ColorType.Default : SpriteNameUtil.ColorType.Blue;

        // The footer starts with the current tab's setting, reports changes through OnSelectSort,
        // and gets its items from GetCurrentTabTypeUserGameItemList, which can return null in
        // remove mode.
        _settingFooter.SetUp(
            _currentGameItemSorts[_currentTabItemType],         // 前回ソートを行ったときのソート設定（ソートタイプ、昇降設定）
            footerColorType,                                    // フッターのソート設定ボタンの色
            OnTapBack,                                          // 戻るボタンを押した場合の処理
            OnSelectSort,
            GetCurrentTabTypeUserGameItemList
            );

        // Copied after the footer setup, which reads _param.isPutIn directly for its color.
        _isPutIn = _param.isPutIn;                      // 存放：true　取出：false

        // Both methods read _isPutIn, so they must run after it is copied from the parameter.
        SetButtons();
        SetSortButtons();
    }

    /// <summary>
    /// シーンの開始前の非同期ビジー処理初期化
    /// </summary>
    public override void InitAsync(Action onComplete)
    {
        // Reads _param through GetCabinetValue, so it depends on InitWithParam having stored a
        // SceneParam.
        UpdateItemAmount();                                     // 倉庫の所持数、所持上限数の更新
        SetBackgroundsColor();                                  // コンテナの色情報

        // The list is loaded only from StartScene, which runs after this signals completion, so
        // completion is signalled here once for both modes and no callback is kept for later.
        _onCompleteInitAsync = null;
        // Shows the bat tab first; the list itself is filled later in StartScene.
        _tabController.ChangeTabView(0);                        // 初期アイテム:バットを初期値とする

        // Completion is signalled before any item list is built or fetched.
        base.InitAsync(onComplete);
    }

    /// <summary>
    /// シーンの開始
    /// </summary>
    public override void StartScene()
    {
        base.StartScene();

        // Builds the list after the scene has started; in remove mode this may send a request to
        // the cabinet service.
        SetCabinetItemList();   // アイテムリストのデータ群を更新－アイテム数分だけアイテムを用意
    }

    #endregion // 初期化/終了

    #region フォーマット(自動で呼ばれる)

    /// <summary>
    /// ページ離脱時にScene遷移前に呼ばれる
    /// 主に破棄処理
    /// </summary>
    public override void Format()
    {
        // The cabinet service's shared state, which holds the cached cabinet lists and refresh
        // flags, is cleared before leaving the screen.
        var state = CabinetServiceGenerated.New().GetState();

        state.Clear();


        base.Format();
    }

    #endregion // フォーマット

    void Update()
    {
        // Called on the list every frame, before the multi-select check.
        _cabinetItemList.CheckNeedAddItem<CabinetItemListItem>();

        // 複数選択モード時の選択反映
        if (!_isMultiSelectMode)
        {
            return;
        }

        // In multi-select mode each frame re-marks the shown rows whose data is selected and
        // copies the scale of the reference select-effect tween onto their effect, so all selected
        // rows scale together; selections of other tabs are skipped.
        foreach (var data in _selectedItemList)
        {
            if (data.masterData.type != _currentTabItemType)
            {
                continue;
            }

            var listItem = GetListItem(data);
            if (listItem != null)
            {
                listItem.isSelected = true;
                listItem.selectEffect.transform.localScale = _selectEffectScale.transform.localScale;
            }
        }
    }

    //=================================================================================
    // ゲームアイテム情報
    //=================================================================================
    #region 倉庫/ロッカー表示数制御

    /// <summary>
    /// 所持、倉庫の個数を更新
    /// </summary>
    private void UpdateItemAmount()
    {
        // 所持数の表示位置
        _gameItemHavingRoot.localPosition = _isPutIn ? _headerAmountLeft : _headerAmountRight;

        // MyUseData.userGameItems は更新データを使用できず、API通信の結果を画面に反映するのは手間がかかるため、そのまま扱う。
        _gameItemHavingAmount.SetNumberFormat(string.Format("{0}/{1}", MyUserData.Instance.userGameItems.Count, MasterDataManager.maxItemHavingAmount));

        // 倉庫残量の表示位置
        _gameItemInCabinetRoot.localPosition = _isPutIn ? _headerAmountRight : _headerAmountLeft;

        // Uses the current tab's values; with the bat tab and 12 of 30 stored, the cabinet count
        // shows "12/30".
        CabinetValue value = GetCabinetValue();     // 引数なしだと現在の倉庫の種類の数量情報を取得
        _gameItemInCabinetAmount.SetNumberFormat(string.Format("{0}/{1}", value.amount, value.capacity));
    }

    #endregion // 倉庫/ロッカー表示数制御

    //=================================================================================
    // データ取得
    //=================================================================================
    #region GameItem一覧（リストの内容）作成

    /// <summary>
    /// 倉庫から取り出せるゲームアイテム一覧取得
    /// </summary>
    private void GetPullOutGameItemList()
    {
        // Remove-mode loader: a false refresh flag for the current type means the cached cabinet
        // list is current and is shown directly, otherwise the list is fetched first.
        var service = CabinetServiceGenerated.New();
        var state = service.GetState();

        // 一覧が更新済みならリストを表示
        if (!state.isRefreshGameItems[_currentTabItemType])
        {
            SetPullOutItemList();                               // 保持している一覧情報を使って表示
            if (_onCompleteInitAsync != null)
            {
                base.InitAsync(_onCompleteInitAsync);           // 初期化の完了を通知
                _onCompleteInitAsync = null;                    // 以降は通知しない
            }

            return;
        }

        // Requests the current type's items for this cabinet; both callbacks read the current tab
        // again when they run, not the tab at request time.
        service.GameItemList(_param.cabinetId, _currentTabItemType, () =>
        {
            // Marks this type's cache as current so the next visit to the tab shows it without a
            // request.
            state.isRefreshGameItems[_currentTabItemType] = false;
            SetPullOutItemList();                               // 取得した一覧情報を使って表示

            if (_onCompleteInitAsync != null)
            {
                base.InitAsync(_onCompleteInitAsync);           // 初期化の完了を通知
                _onCompleteInitAsync = null;                    // 以降は通知しない
            }
        },
        (meta) =>
            {
                // The error path also releases any pending completion before showing the error, so
                // initialization does not wait on a failed request.
                if (_onCompleteInitAsync != null)
                {
                    base.InitAsync(_onCompleteInitAsync);           // 初期化の完了を通知
                    _onCompleteInitAsync = null;                    // 以降は通知しない
                }

                SystemMessageManager.Instance.HandleError(meta);
            }
        );
    }

    /// <summary>
    /// 現在のタブの種類のゲームアイテム一覧取得（存放：所持品　取出：倉庫内）
    /// </summary>
    private List<UserGameItemLargeData> GetCurrentTabTypeUserGameItemList()
    {
        // Returns null in remove mode when no cache exists for the type; the sort, filter and
        // footer callers receive that null as is.
        List<UserGameItemLargeData> datas = null;
        if (_isPutIn)
        {
            // Deposit mode lists carried items of the current tab only, leaving out default items.
            datas = MyUserData.Instance.userGameItems.FindAll(item => item.gameItem.type == _currentTabItemType && !item.isDefaultItem);
        }
        else
        {
            CabinetState state = CabinetServiceGenerated.New().GetState();
            // The containment check keeps a type that was never fetched from throwing on the
            // indexer.
            if (state.cabinetUserGameItems != null && state.cabinetUserGameItems.ContainsKey(_currentTabItemType))
            {
                datas = state.cabinetUserGameItems[_currentTabItemType];
            }
        }
        return datas;
    }

    /// <summary>
    /// 倉庫に入れられるゲームアイテム一覧表示
    /// </summary>
    private void SetPutInItemList()
    {
        // Deposit-mode list: takes carried items of the current tab, applies that tab's sort and
        // filter, and rebuilds the rows.
        List<UserGameItemLargeData> datas = GetCurrentTabTypeUserGameItemList();

        // タブにあわせてソート
        GameItemListSettingInfo currentSetting = _currentGameItemSorts[_currentTabItemType];
        // GetList on the tab's setting returns the items in display order after sorting and
        // filtering.
        List<UserGameItemLargeData> sortedList = currentSetting.GetList(datas);

        List<ListItemParam> list = new List<ListItemParam>();
        foreach (var data in sortedList)
        {
            // Each row gets OnSelectListItem for a tap and OnLongSelectListItem for a long tap.
            CabinetItemListItem.Param param = new CabinetItemListItem.Param(data, OnSelectListItem, OnLongSelectListItem);
            list.Add(param);
        }

        // リストのコンテナにデータを渡して、表示予定数分のアイテムのデータを作成、ローディング中のアイテムの画像の初期設定
        _cabinetItemList.gameObject.SetActive(true);
        // The list is activated before the new rows are set, since a mode change deactivates it
        // first.
        _cabinetItemList.Set<CabinetItemListItem>(list);
        _cabinetItemList.Reposition();
        _cabinetItemList.StartSlide(20);

        // Counts are refreshed after rebuilding, then selection marks are restored on the new
        // rows.
        UpdateItemAmount();	            // アイテムのリストを更新したので、所持数も更新しておく
        SetSelectedListItem();
    }

    /// <summary>
    /// 倉庫から取り出せるゲームアイテム一覧表示
    /// </summary>
    private void SetPullOutItemList()
    {
        // A null state or a null cache dictionary means nothing was fetched; the list is left
        // unchanged.
        CabinetState state = CabinetServiceGenerated.New().GetState();

        // ゲームアイテムがない場合はNullになる
        if (state == null || state.cabinetUserGameItems == null)
        {
            return;
        }

        // Unlike the deposit path, this reads the cache dictionary with the indexer and no
        // containment check.
        var datas = state.cabinetUserGameItems[_currentTabItemType];

        // タブにあわせてソート
        GameItemListSettingInfo currentSetting = _currentGameItemSorts[_currentTabItemType];
        var sortedList = currentSetting.GetList(datas);

        var list = new List<ListItemParam>();
        foreach (var data in sortedList)
        {
            var param = new CabinetItemListItem.Param(data, OnSelectListItem, OnLongSelectListItem);
            list.Add(param);
        }

        // Same rebuild steps as the deposit list: activate, set rows, reposition and slide in.
        _cabinetItemList.gameObject.SetActive(true);
        _cabinetItemList.Set<CabinetItemListItem>(list);
        _cabinetItemList.Reposition();
        _cabinetItemList.StartSlide(20);

        UpdateItemAmount();	            // アイテムのリストを更新したので、所持数も更新しておく
        SetSelectedListItem();
    }

    /// <summary>
    /// 表示中のデータのうち、存放/取出の選択済みのデータを選択状態にする
    /// </summary>
    private void SetSelectedListItem()
    {
        // With nothing selected there is nothing to restore.
        if (_selectedItemList == null || _selectedItemList.Count <= 0)
        {
            return;
        }

        // Only items of the current tab can have rows shown, so other types are skipped.
        foreach (var data in _selectedItemList)
        {
            if (data.masterData.type != _currentTabItemType)
            {
                continue;
            }

            var listItem = GetListItem(data);
            if (listItem != null)
            {
                listItem.isSelected = true;
            }
        }
    }

    /// <summary>
    /// 指定したデータを持つリストアイテムを返す
    /// </summary>
    private CabinetItemListItem GetListItem(UserItemBase gameItemData)
    {
        // Linear search comparing the row's data reference with the given item; returns null when
        // no row on screen holds it.
        foreach (ListItemBase item in _cabinetItemList.items)
        {
            CabinetItemListItem listItem = item as CabinetItemListItem;
            if (listItem != null && listItem.userGameItemData == gameItemData)
            {
                return listItem;
            }
        }

        return null;
    }

    #endregion Equip一覧（リストの内容）作成

    //=================================================================================
    // ボタンアクション
    //=================================================================================
    #region イベントハンドラ

    /// <summary>
    /// 倉庫に入れる／倉庫から取り出すゲームアイテム一覧－リストアイテムのタップ
    /// </summary>
    private void OpenEquipItemDialogWindow(object val)
    {
        // val is the row's data, cast for the equipped, set, lock and type checks below.
        var gameItem = val as UserGameItemLargeData;
        var device = MyUserData.Instance.mainPlayer;

        // タイトルの表示を取得
        var title = string.Format("txt_{0}", _isPutIn ? "put_in" : "pull_out");

        // ボタンを押した際の処理
        Action onTap = () =>
        {
            // 既に選手が装備中の場合は、メッセージを表示するのみ
            if (gameItem.isEquipped || gameItem.isRegisteredEquipmentSet)
            {
                // Equipped items and items in an equipment set cannot be moved; the button only
                // shows an error.
                DialogWindow.Open(
                    Localization.instance.Get("error_title"),
                    Localization.instance.Get("cabinet_equiped_item_select_error_message"),
                    null, null, null, false, null, SpriteNameUtil.ColorType.Default);
            }
            else if (_isMultiSelectMode)
            {
                OnSelectListItem(val);
            }
            else
            {
                // 通常は選択したものを引数に入れて、確認

                _selectedItemList.Add(gameItem);

                if (_isPutIn)
                {
                    // A single item takes the same path as a multi selection: it is added to
                    // _selectedItemList, and the deposit or remove method sends the whole list.
                    OnTapDeposit();
                }
                else
                {
                    OnTapRemove();
                }
            }
            // Only this item's row is refreshed, since the dialog may have changed its lock state.
            UpdateLockIcon(gameItem);	// 効率的にするため、更新したいアイテムの情報のみ更新する
        };
        // Main button, labelled put in or pull out by mode, drawn with the yellow large button
        // sprite from the window atlas.
        var buttonParamForMain = new Button.ButtonParams(title, onTap, SeId.Button, false, _windowButtonAtlas, "btn_l_yellow");
        // 既に装備中、または上限数を超える場合は、タップ不可
        buttonParamForMain.colorEnable = !(gameItem.isEquipped || gameItem.isRegisteredEquipmentSet || CheckItemCapacityOver(gameItem.masterData.type));
        // タップ不可で、ロック状態を変更したい場合は、サブボタンの処理を利用

        // ロックボタンを押した際の処理
        Action onTapLock = () =>
        {
            UpdateLockIcon(gameItem);	// 効率的にするため、更新したいアイテムの情報のみ更新する
        };
        // The sub button only refreshes the row's lock icon after the dialog handles locking.
        var buttonParamForSub = new Button.ButtonParams(null, onTapLock);

        // In multi-select mode no main button is passed, so the dialog only views and locks the
        // item.
        var gameItemWindowParam = new EquipItemDialogWindow.GameItemWindowParams(
            device.fieldingPositionType,        // 選手のポジション
            device.GetLeagueSyncAbility(),
            gameItem,                           // アイテム  選択したアイテム情報の処理
            device,                             // プレイヤー
            buttonParamForSub,                  // ロックボタン
            _isMultiSelectMode ? null : buttonParamForMain,             // 装備ボタン
            true,
            true
            );
        // Default color in deposit mode, blue in remove mode, matching the footer.
        gameItemWindowParam.colorType = _isPutIn ? SpriteNameUtil.ColorType.Default : SpriteNameUtil.ColorType.Blue;

        // シーン遷移方式に変更
        SceneManager.Instance.AddScene<EquipItemDialogWindow>(sceneParam: gameItemWindowParam);
    }

    /// <summary>
    /// ロックマークの表示更新
    /// </summary>
    private void UpdateLockIcon(UserGameItemLargeData userItem)
    {
        // If the item has no row on screen, nothing is updated.
        CabinetItemListItem listItem = GetListItem(userItem);

        if (listItem != null)
        {
            listItem.DisplayLockIcon(userItem.isLocked);
        }
    }

    /// <summary>
    /// モード切替（通常モード/複数選択モード）時の演出
    /// </summary>
    private IEnumerator CoChangeSelectMode()
    {
        // The shield is shown for the duration of the tweens and hidden once both finish.
        ShieldManager.Instance.DisplayClearShield();

        // Both tweens read _isPutIn-independent positions but depend on _isMultiSelectMode, so
        // callers set the mode flag before starting this coroutine.
        Tweener buttonTween = HOTween.To(_multiSelectButtonRoot, CabinetScene._changeSelectModeDuration, new TweenParms()
            .Prop("localPosition", _isMultiSelectMode ? _multiSelectHidePosition : _multiSelectShowPosition)
            .Ease(EaseType.EaseInOutExpo));
        Tweener rootTween = HOTween.To(_multiSelectRoot, CabinetScene._changeSelectModeDuration, new TweenParms()
            .Prop("localPosition", _isMultiSelectMode ? _multiSelectShowPosition : _multiSelectHidePosition)
            .Ease(EaseType.EaseInOutExpo));

        // Waits one frame at a time until both tweens report completion.
        while (!(buttonTween.isComplete && rootTween.isComplete))
        {
            yield return null;
        }

        ShieldManager.Instance.HideClearShield();
    }

    /// <summary>
    /// Predicts whether one more selected item of the given type would break the limit: deposit
    /// counts same-type selections against that type's cabinet capacity, remove counts all
    /// selections against the carry limit.
    /// </summary>
    private bool CheckItemCapacityOver(ItemBase.ItemType itemType)
    {
        // アイテムの上限数を超えているかどうか

        CabinetValue currentValue = GetCabinetValue(itemType);

        // 選択中のリストから対象のものの数（存放は同じ種類、取出は全種類）を確認し、今回の分としてプラス１を行う
        int selectedCount = _isPutIn ? _selectedItemList.FindAll(m => m.masterData.type == itemType).Count : _selectedItemList.Count;
        // The extra one is the item being added now; e.g. deposit with 48 of 50 bats stored and
        // one bat selected gives 2 + 48 = 50, not over; a second selected bat gives 51, over.
        selectedCount += 1;

        // 確認として、今の在庫数、未操作分を判定に含める
        int amount = selectedCount + (_isPutIn ? currentValue.amount : MyUserData.Instance.userGameItems.Count);

        // 上限数を確認
        int capacity = _isPutIn ? currentValue.capacity : MasterDataManager.maxItemHavingAmount;

        // Strictly greater, so reaching the capacity exactly is allowed.
        return amount > capacity;
    }

    //==================================================================
    // 選択中モード
    //==================================================================
    #region 選択中モード

    /// <summary>
    /// 選択状態にあるリストアイテムを複数選択リストに格納／複数選択リストに含まれていたら除外
    /// </summary>
    private void OnSelectListItem(object val)
    {
        UserItemBase userItemBase = val as UserItemBase;

        // 複数選択モードでなければ個別表示を行う
        if (!_isMultiSelectMode)
        {
            // In normal mode a tap opens the item dialog instead of toggling selection.
            OpenEquipItemDialogWindow(val);
            return;
        }

        // If the item has no row on screen nothing changes, including the count label.
        CabinetItemListItem selectedListItem = GetListItem(userItemBase);
        if (selectedListItem != null)
        {
            // 選択状態ではない、かつ選択数が上限に達していなければ選択へ
            if (!selectedListItem.isSelected && _selectedItemList.Count < 20)
            {
                // Equipped items and items in an equipment set are refused with the same error as
                // in the dialog.
                if (userItemBase.isEquipped || userItemBase.isRegisteredEquipmentSet)
                {
                    DialogWindow.Open(
                        Localization.instance.Get("error_title"),
                        Localization.instance.Get("cabinet_equiped_item_select_error_message"),
                        null, null, null, false, null, SpriteNameUtil.ColorType.Default);
                }
                else if (CheckItemCapacityOver(userItemBase.masterData.type))
                {
                    // Over capacity: the item is not added and an error is shown.
                    OpenCapacityErrorDialog();
                }
                else
                {
                    // The item is recorded and its row marked, keeping list and row state in step.
                    _selectedItemList.Add(userItemBase);
                    selectedListItem.isSelected = true;

                    // 20になったタイミングで確認へ
                    if (_selectedItemList.Count == 20)
                    {
                        // The 20th pick opens the confirmation at once; cancelling it drops that
                        // 20th item through OnTapWindowCancel.
                        OpenMultiSelectConfirmWindow();
                    }
                }
            }
            else
            {
                // Runs when the row is already selected, or when 20 are held; in the latter case
                // Remove finds nothing and the row stays unselected.
                _selectedItemList.Remove(userItemBase);
                selectedListItem.isSelected = false;
            }

            _selectedCount.SetNumberFormat(string.Format("{0}/{1}", _selectedItemList.Count, 20));
        }
    }

    /// <summary>
    /// 複数選択時の「数」表示
    /// </summary>
    private void SetMultiSelectNumber()
    {
        // Deposit mode shows the carried count against the carry limit with the "tag_having" tag;
        // remove mode shows the current tab's cabinet amount and capacity with "tag_cabinet".
        _selectedCount.SetNumberFormat(string.Format("{0}/{1}", _selectedItemList.Count, 20));

        int topAmountMax = 0;
        int btmAmountMax = 0;
        string imageName = string.Empty;
        if (_isPutIn)
        {
            // MyUseData.userGameItems は更新データを使用できず、API通信の結果を画面に反映するのは手間がかかるため、そのまま扱う。
            topAmountMax = MyUserData.Instance.userGameItems.Count;
            btmAmountMax = MasterDataManager.maxItemHavingAmount;
            imageName = "tag_having";
        }
        else
        {
            var currentValue = GetCabinetValue();
            topAmountMax = currentValue.amount;
            btmAmountMax = currentValue.capacity;
            imageName = "tag_cabinet";
        }
        _multiSelectTag.spriteName = imageName;

        _cabinetAmountInMultiSelect.SetNumberFormat(string.Format("{0}/{1}", topAmountMax, btmAmountMax));
    }

    /// <summary>
    /// A long tap opens the item dialog only in multi-select mode, where a plain tap toggles
    /// selection instead.
    /// </summary>
    private void OnLongSelectListItem(object val)
    {
        if (!_isMultiSelectMode)
        {
            return;
        }
        OpenEquipItemDialogWindow(val);
    }

    #endregion // 選択中モード

    /// <summary>
    /// 戻るボタン
    /// </summary>
    private void OnTapBack()
    {
        // The back call differs only by passing true when the previous main scene is LockerScene.
        if (SceneManager.Instance.previousMainScene == typeof(LockerScene))
        {
            SceneManager.Instance.BackScene(true);
        }
        else
        {
            SceneManager.Instance.BackScene();
        }
    }

    /// <summary>
    /// ソート種類ボタン
    /// </summary>
    private void OnTapSortType()
    {
        // Opens the sort window with the current tab's items and setting.
        GameItemListSettingSortWindow.Open(GetWindowParam());
    }

    /// <summary>
    /// フィルターボタン
    /// </summary>
    private void OnTapSortOrder()
    {
        // Wired to the filter button in Awake, and opens the filter window.
        GameItemListSettingFilterWindow.Open(GetWindowParam());
    }

    /// <summary>
    /// ソート/フィルター設定ウィンドウのパラメータ
    /// </summary>
    private GameItemListSettingWindowBase.Param GetWindowParam()
    {
        // May be null in remove mode when the tab's cabinet list is not cached.
        List<UserGameItemLargeData> datas = GetCurrentTabTypeUserGameItemList();
        SpriteNameUtil.ColorType colorType = _isPutIn ? SpriteNameUtil.ColorType.Default : SpriteNameUtil.ColorType.Blue;
        // The window reports changes to the footer's OnChangeSetting and uses the mode color.
        return new GameItemListSettingWindowBase.Param(datas, _currentGameItemSorts[_currentTabItemType], _settingFooter.OnChangeSetting, colorType, null, true);
    }

    /// <summary>
    /// モードの切り替えボタン
    /// </summary>
    private void OnTapChangeCabinetType()
    {
        // 現在の状態の反対を行う　存放<-->取出
        _isPutIn = !_isPutIn;

        // 複数選択状態のものをクリア
        _selectedItemList.Clear();

        // 以前の表示リストの情報が混ざってレイアウトが崩れるのを防ぐため、非アクティブの状態から開始する
        _cabinetItemList.gameObject.SetActive(false);

        // After flipping the mode and clearing the selection, the buttons, sort buttons and
        // backgrounds are restyled for the new mode.
        SetButtons();
        SetSortButtons();
        SetBackgroundsColor();
        // Called after _isPutIn flips, so header text built from the mode follows the new value.
        ChangeHeader(false, string.Empty);
        // Goes back to the bat tab, so the rebuilt list starts from the first tab.
        _tabController.ChangeTab(0);                            // 初期アイテム:バットを初期値とする

        // 所持数の表示と複数選択時の数の表示を更新
        UpdateItemAmount();                                     // 倉庫の所持数、所持上限数の更新
        // Counts are refreshed before the list rebuild, which in remove mode may wait for a
        // request.
        SetMultiSelectNumber();

        SetCabinetItemList();                                   // アイテムリストのデータ群を更新－アイテム数分だけアイテムを用意
    }

    /// <summary>
    /// ソート用のボタンを色で変更
    /// </summary>
    private void SetSortButtons()
    {
        // Deposit mode uses the plain sprites, remove mode appends "_yellow", e.g. "btn_back"
        // becomes "btn_back_yellow".
        string spriteNameblue = _isPutIn ? string.Empty : "_yellow";

        _backButton.spriteName = string.Format("btn_back{0}", spriteNameblue);
        _sortButton.spriteName = string.Format("btn_sort_base{0}", spriteNameblue);
        _filterButton.spriteName = string.Format("btn_base_small{0}", spriteNameblue);
    }

    /// <summary>
    /// タブ切り替え
    /// </summary>
    private void OnSelectTab(int index)
    {
        // 次へ/前へのアニメーションの開始方向を、設定している
        SlideObject.slideDirection = index < _tabController.CurrentTab ?
            SlideObject.SlideDirection.Left :
            SlideObject.SlideDirection.Right;

        // Restyles the sort buttons, loads the new tab's setting into the footer, rebuilds the
        // list and refreshes the counts, in that order.
        SetSortButtons();
        _settingFooter.UpdateSettingInfo(_currentGameItemSorts[_currentTabItemType]);   // アイテム別にフッターソートフィルタ設定を更新
        SetCabinetItemList();                                   // アイテムリストのデータ群を更新－アイテム数分だけアイテムを用意
        UpdateItemAmount();
    }

    /// <summary>
    /// 並び換え
    /// </summary>
    private void OnSelectSort(GameItemListSettingInfo sortInfo)
    {
        // The setting is stored for the current tab only, so other tabs keep their own order and
        // filter.
        _currentGameItemSorts[_currentTabItemType] = sortInfo;

        SetSortButtons();
        _settingFooter.UpdateSettingInfo(_currentGameItemSorts[_currentTabItemType]);   // アイテム別にフッターソートフィルタ設定を更新

        // Saved under the same key Awake loads from, so the choice persists for this type.
        GameItemListSettingInfo.SaveSetting(_currentTabItemType, _currentGameItemSorts[_currentTabItemType], _sortSaveKey);    // 更新

        SetCabinetItemList();                                                           // アイテムリストのデータ群を更新－アイテム数分だけアイテムを用意
    }

    //==================================================================
    // 選択中のアイテムを確認ウィンドウと合わせて送る
    // （存放/取出の上限数を超えている場合はエラーを表示）
    // 結果「（大量）存放/取出　しました」を表示
    //==================================================================
    #region 確認ウィンドウ、選択した項目

    /// <summary>
    /// 存放：ゲームアイテムを所持リストから倉庫へ移す処理。
    /// 各ゲームアイテム選択ウインドウのボタン、または複数選択の確認ウィンドウから呼ばれる
    /// </summary>
    private void OnTapDeposit()
    {
        // Sends every selected item to the cabinet; it counts selections per type and marks those
        // types for refetch before the capacity check.
        var service = CabinetServiceGenerated.New();
        var state = service.GetState();

        List<long> idList = new List<long>();
        int batCount = 0;
        int gloveCount = 0;
        int spikeCount = 0;
        foreach (var data in _selectedItemList)
        {
            idList.Add(data.id);
            var type = data.masterData.type;
            switch (type)
            {
                case ItemBase.ItemType.Bat:
                    batCount++;
                    break;
                case ItemBase.ItemType.Glove:
                    gloveCount++;
                    break;
                case ItemBase.ItemType.Spike:
                    spikeCount++;
                    break;
                default:
                    break;
            }

            // Marks each touched type whose cache is current as needing refetch, so remove mode
            // reloads that tab's cabinet list later.
            if (state.isRefreshGameItems.ContainsKey(type) && !state.isRefreshGameItems[type])
            {
                state.isRefreshGameItems[type] = true;      // 操作したアイテムの種類の一覧は再取得の対象にする
            }
        }

        // 預ける数をアイテムの種類ごとに加えて、上限数を超えていないか確認
        var batValue = GetCabinetValue(ItemBase.ItemType.Bat);
        var gloveValue = GetCabinetValue(ItemBase.ItemType.Glove);
        var spikeValue = GetCabinetValue(ItemBase.ItemType.Spike);
        // Each type is checked on its own; e.g. 48 of 50 bats stored with 3 bats selected gives 51
        // and fails, even if gloves and spikes fit.
        if (batCount + batValue.amount > batValue.capacity ||
            gloveCount + gloveValue.amount > gloveValue.capacity ||
            spikeCount + spikeValue.amount > spikeValue.capacity)
        {
            // On failure the selection is cleared when the error closes, and the flags set above
            // stay on.
            OpenCapacityErrorDialog(() =>
                {
                    _selectedItemList.Clear();
                }
            );
            return;
        }

        // Set just before the request starts.
        state.isRefreshCabinetList = true;
        service.PutIn(_param.cabinetId, idList,
            () =>
            {
                // The message format gets "大量" when more than one item was sent and an empty
                // string for a single item.
                var message = string.Format(Localization.instance.Get("cabinet_complete_put_in_message"), _selectedItemList.Count > 1 ? "大量" : string.Empty);
                OpenCabinetUseCompleteWindow(message);
            },
            (meta) =>
            {
                // On failure the selection is dropped and the error handler shows the meta.
                _selectedItemList.Clear();

                SystemMessageManager.Instance.HandleError(meta);
            }
        );
    }

    /// <summary>
    /// 存放　確認ウィンドウから
    /// </summary>
    private void OnTapMultiDeposit()
    {
        // 確認
        OpenMultiSelectConfirmWindow();
    }

    /// <summary>
    /// 確認ウィンドウのキャンセル：最後に選択したアイテムを選択中リストから削除
    /// </summary>
    private void OnTapWindowCancel()
    {
        // 20になったタイミングで確認を開いた場合は、最後の１件の選択を解除する
        if (_selectedItemList.Count >= 20)
        {
            // Index 19 is the 20th item, the one whose selection opened the confirmation.
            int lastIndex = 19;
            CabinetItemListItem listItem = GetListItem(_selectedItemList[lastIndex]);

            if (listItem != null)
            {
                listItem.isSelected = false;
            }

            // Removing it brings the count back to 19 so the user can change the pick.
            _selectedItemList.RemoveAt(lastIndex);      // 最後の項目を存放/取出選択リストから削除し

            SetMultiSelectNumber();
        }
    }

    /// <summary>
    /// 取出：ゲームアイテムを倉庫から所持リストへ移す処理
    /// </summary>
    private void OnTapRemove()
    {
        var service = CabinetServiceGenerated.New();
        var state = service.GetState();

        // ゲームアイテムIDだけのリストを作成
        List<long> idList = new List<long>();

        int batCount = 0;
        int gloveCount = 0;
        int spikeCount = 0;
        foreach (var data in _selectedItemList)
        {
            idList.Add(data.id);
            var type = data.masterData.type;
            switch (type)
            {
                case ItemBase.ItemType.Bat:
                    batCount++;
                    break;
                case ItemBase.ItemType.Glove:
                    gloveCount++;
                    break;
                case ItemBase.ItemType.Spike:
                    spikeCount++;
                    break;
                default:
                    break;
            }

            if (state.isRefreshGameItems.ContainsKey(type) && !state.isRefreshGameItems[type])
            {
                state.isRefreshGameItems[type] = true;
            }
        }

        // 取り出す数を所持数に加えて、上限数を超えていないか確認
        int value = MyUserData.Instance.userGameItems.Count;
        // Remove mode checks all types together against the carry limit; e.g. 95 carried, a limit
        // of 100 and 6 selected gives 101 and fails.
        int capacity = MasterDataManager.maxItemHavingAmount;
        if (value + batCount + gloveCount + spikeCount > capacity)
        {
            // On failure the refresh flags of the selected types are set back to false before the
            // error is shown.
            foreach (var data in _selectedItemList)
            {
                var type = data.masterData.type;
                if (state.isRefreshGameItems.ContainsKey(type) && state.isRefreshGameItems[type])
                {
                    state.isRefreshGameItems[type] = false;
                }
            }

            OpenCapacityErrorDialog(() =>
                {
                    _selectedItemList.Clear();
                }
            );
            return;
        }

        state.isRefreshCabinetList = true;
        // Same request flow as deposit, using PullOut with the cabinet id and selected ids.
        service.PullOut(_param.cabinetId, idList,
            () =>
            {
                var message = string.Format(Localization.instance.Get("cabinet_complete_pull_out_message"), _selectedItemList.Count > 1 ? "大量" : string.Empty);
                OpenCabinetUseCompleteWindow(message);
            },
            (meta) =>
            {
                _selectedItemList.Clear();

                SystemMessageManager.Instance.HandleError(meta);
            }
        );
    }

    /// <summary>
    /// 取出　確認ウィンドウから
    /// </summary>
    private void OnTapMultiRemove()
    {
        // 確認
        OpenMultiSelectConfirmWindow();
    }

    //=================================================================================
    // 複数選択の確認ウィンドウ
    //=================================================================================

    /*
     * 複数選択関連のウィンドウを開く
     */
    private void OpenMultiSelectConfirmWindow()
    {
        // With nothing selected the multi deposit and remove buttons open no window.
        if (_selectedItemList == null || _selectedItemList.Count <= 0)
        {
            return;
        }

        // Only the current tab's cabinet amount and capacity are passed, even when the selection
        // spans several types.
        var currentValue = GetCabinetValue();

        // 確認ウインドウ
        var param = new CabinetMultiSelectConfirmWindow.Param(
            _isPutIn,
            _param.cabinetId,
            _selectedItemList,
            currentValue.amount,
            currentValue.capacity,
            OnTapWindowCancel,
            OnTapDeposit,
            OnTapRemove
        );

        CabinetMultiSelectConfirmWindow.Open(param);
    }

    /// <summary>
    /// 存放/取出の完了ウィンドウを開く
    /// </summary>
    private void OpenCabinetUseCompleteWindow(string message)
    {
        // 選択中のアイテム数を倉庫の数量に反映する

        CabinetValue batValue = null;
        // Because CabinetValue is a class, the amount changes in _param itself; e.g. 10 bats
        // stored and 3 deposited gives 13, while removing 3 gives 7. Types with no selected items
        // are passed as null.
        int batCount = _selectedItemList.FindAll(m => m.masterData.type == ItemBase.ItemType.Bat).Count;
        if (batCount > 0)
        {
            CabinetValue tmpValue = _param.batCabinet;
            tmpValue.amount = tmpValue.amount + (_isPutIn ? batCount : -batCount);
            batValue = tmpValue;
        }

        CabinetValue gloveValue = null;
        int gloveCount = _selectedItemList.FindAll(m => m.masterData.type == ItemBase.ItemType.Glove).Count;
        if (gloveCount > 0)
        {
            CabinetValue tmpValue = _param.gloveCabinet;
            tmpValue.amount = tmpValue.amount + (_isPutIn ? gloveCount : -gloveCount);
            gloveValue = tmpValue;
        }

        CabinetValue spikeValue = null;
        int spikeCount = _selectedItemList.FindAll(m => m.masterData.type == ItemBase.ItemType.Spike).Count;
        if (spikeCount > 0)
        {
            CabinetValue tmpValue = _param.spikeCabinet;
            tmpValue.amount = tmpValue.amount + (_isPutIn ? spikeCount : -spikeCount);
            spikeValue = tmpValue;
        }

        CabinetMultipurposeWindow.CabinetUseParam param = new CabinetMultipurposeWindow.CabinetUseParam(
            title: Localization.instance.Get("confirm"),
            message: message,
            isPutIn: _isPutIn,
            batCabinet: batValue, gloveCabinet: gloveValue, spikeCabinet: spikeValue,
            onCloseDelegate: () =>
            {
                // On close the selection is cleared first, then counts, multi-select numbers and
                // the list are rebuilt from the updated values.
                _selectedItemList.Clear();

                UpdateItemAmount();
                SetMultiSelectNumber();
                SetCabinetItemList();
            });
        CabinetMultipurposeWindow.Open(param);
    }

    /// <summary>
    /// 上限数を超える旨を表示するのみ
    /// </summary>
    private void OpenCapacityErrorDialog(DialogWindowParamsBase.OnCloseComplete onClose = null)
    {
        // Deposit mode uses the cabinet capacity message, remove mode the carry limit message.
        string message = Localization.instance.Get(_isPutIn ? "cabinet_capacity_error_message" : "cabinet_max_having_amount_error_message");
        DialogWindow.Open(
            Localization.instance.Get("error_title"),
            message,
            null,
            null,
            onClose,
            false,
            null,
            SpriteNameUtil.ColorType.Default);
    }

    /// <summary>
    /// 複数選択をやめて、選択状態をリセット
    /// </summary>
    private void OnTapCancelMultiSelect()
    {
        // The flag is cleared before the coroutine starts, because its tween targets depend on it.
        _isMultiSelectMode = false;
        base.StartCoroutine(CoChangeSelectMode());

        // Unmarks rows of selected items shown on screen before the list is emptied.
        foreach (var data in _selectedItemList)
        {
            var listItem = GetListItem(data);
            if (listItem != null)
            {
                listItem.isSelected = false;
            }
        }

        _selectedItemList.Clear();
    }

    /// <summary>
    /// 複数選択にするだけ
    /// </summary>
    private void OnTapMultiSelect()
    {
        // The count display is filled before the roots slide into place.
        _isMultiSelectMode = true;
        SetMultiSelectNumber();
        base.StartCoroutine(CoChangeSelectMode());
    }

    #endregion // 確認ウィンドウ、選択した項目

    //=================================================================================
    // 各画面スプライト更新処理
    //=================================================================================
    #region スプライト

    /// <summary>
    /// 背景のカラーを存放と取出で変える
    /// </summary>
    private void SetBackgroundsColor()
    {
        // Deposit mode uses the plain sprites and remove mode the "_yellow" ones, for the headers
        // and the tabs.
        string spriteNameSofix = _isPutIn ? string.Empty : "_yellow";

        // 背景
        foreach (var spr in _baseSprite)
        {
            spr.spriteName = string.Format("hdr_base_m{0}", spriteNameSofix);
        }

        // The header tint is set from a hex string per mode.
        string hexColor = _isPutIn ? "114400" : "4e0f00";   // 濃い緑 : 濃い茶色
        _headerColorSprite.color = ColorUtil.HexToColor(hexColor);

        // タブ関連
        _tabButton.spriteName = string.Format("tab_3{0}", spriteNameSofix);
        _tabBar.spriteName = string.Format("tab_bar{0}", spriteNameSofix);

        // 個数表示
        string amountArrowText = _isPutIn ? "66a3d8" : "f76400";
        _amountArrow.color = ColorUtil.HexToColor(amountArrowText);

        // The yellow background is shown only in remove mode.
        _yellowBackground.SetActive(!_isPutIn);
    }

    /// <summary>
    /// アイテム無しの表示ラベルとアイテムリストの更新
    /// </summary>
    private void SetCabinetItemList()
    {
        // アイテム無しの表示ラベルの表示設定
        string noItemText = "cabinet_no_item_" + (_isPutIn ? "put_in" : "pull_out");
        // The empty-list text key follows the mode, e.g. "cabinet_no_item_put_in".
        _noItemLabel.text = Localization.instance.Get(noItemText);
        _noItemLabel.effectStyle = UILabel.Effect.None;
        // Only remove mode gets an outline on this label; deposit mode resets the effect to none
        // above.
        if (!_isPutIn)
        {
            _noItemLabel.effectStyle = UILabel.Effect.Outline;
            _noItemLabel.effectColor = ColorUtil.HexToColor("662200");
            _noItemLabel.effectDistance = new Vector2(2.0f, 2.0f);
        }

        // Deposit mode builds from carried items at once, remove mode goes through the cabinet
        // cache and may wait for a request.
        if (_isPutIn)
        {
            SetPutInItemList();
        }
        else
        {
            GetPullOutGameItemList();
        }
    }

    #endregion // スプライト

    /// <summary>
    /// ボタンの表示制御
    /// </summary>
    private void SetButtons()
    {
        // The label names the mode the button switches to, not the current one.
        _cabinetModeChangeButtonLabel.text = _isPutIn ? "取出" : "存放";

        // Only the multi button for the current mode is shown.
        _multiDepositButton.SetActive(_isPutIn);
        _multiRemoveButton.SetActive(!_isPutIn);
    }

    #endregion イベントハンドラ
}
