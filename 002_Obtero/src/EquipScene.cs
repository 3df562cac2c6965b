/*
 * Runs the equipment screen where the main player puts bat, glove and spike items into a main slot
 * and two sub slots, switching between an info view of all three slots and a sorted, filtered list
 * of owned items of one type. Two dictionaries keyed by slot priority hold the equipped items: one
 * is read for display, and the other is cloned from it and edited by tap handlers before its ids
 * are sent to the locker service. Each successful server call refills both through
 * SetUserEquippedItemsData, and the result dialogs lead back to the info view. During the in-game
 * tutorial, equipping skips the server, edits local data directly, and moves spotlights from step
 * to step. Equipment sets can also be switched or renamed.
 */
using System.Collections.Generic;
using Beltelio;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;

public class EquipScene : EquipSceneBase
{
    /// <summary>
    /// The same key is used when Awake loads the sort settings and when OnSelectSort saves them, so
    /// the two must stay equal for a saved choice to be read back.
    /// </summary>
    private static string _sortSaveKey = "equip";

    #region Fields

    [SerializeField]
    private EquipAnimation _equipAnimation;

    [SerializeField]
    private EquipView _equipView;

    [SerializeField]
    private EquipStatusView _equipStatusView;

    /// <summary>
    /// These objects are shown only while the list is open for a sub slot. ShowEquipmentInfo hides
    /// them, and OnListSetComplete turns them on when the open slot is not the main one.
    /// </summary>
    [SerializeField] private GameObject[] _displayWithSubGameEquippedParam;
    /// <summary>
    /// These are the counterpart of the array above: shown only while the list is open for the main
    /// slot, and hidden in the info view.
    /// </summary>
    [SerializeField] private GameObject[] _hideWithSubGameEquippedParam;

    [SerializeField]
    private AutoLoadListContainer _itemListContainer;

    /// <summary>
    /// This widget is turned on and off together with the item list, so it is active only while a
    /// list is visible.
    /// </summary>
    [SerializeField]
    private UIWidget _itemListColliderWidget;

    [SerializeField]
    private GameItemListSettingFooter _sortFooter;

    [SerializeField]
    private GameObject _footerRoot;

    /// <summary>
    /// Its text is set only when a list comes out empty, with a message that depends on whether a
    /// filter hid every item.
    /// </summary>
    [SerializeField]
    private UILabel _noItemLabel;

    [SerializeField] private ItemAmountDisplay _gameItemAmount;

    /// <summary>
    /// This decides the navigation type, the header text and what back does. The field starts as
    /// Info because that is the enum's first value.
    /// </summary>
    private ViewType _viewType;

    /// <summary>
    /// Holds the item type of the list that is open or was opened last. GetUserGameItems filters by
    /// it and OnSelectSort saves under it. StartScene overwrites it, and SetList sets it again each
    /// time a list is built.
    /// </summary>
    private ItemBase.ItemType _currentListType = ItemBase.ItemType.Bat;
    private UIScrollView _listScrollView;
    /// <summary>
    /// Holds one sort and filter setting per item type. ShowEquipmentList and SetList index it
    /// directly, so every type they are given needs an entry from LoadSettingDict, or the lookup
    /// throws KeyNotFoundException.
    /// </summary>
    private Dictionary<ItemBase.ItemType, GameItemListSettingInfo> _currentGameItemSorts = new Dictionary<ItemBase.ItemType, GameItemListSettingInfo>();

    /// <summary>
    /// Holds the items equipped in the main, sub1 and sub2 slots, keyed by priority.
    /// ShowEquipmentInfo, GetEquippedAbilityData and the long-tap detail read it, and only
    /// SetUserEquippedItemsData refills it.
    /// </summary>
    private Dictionary<int, UserEquippedItemsData> _userEquippedItemsDatas = new Dictionary<int, UserEquippedItemsData>();//表示用
    /// <summary>
    /// Holds the working copy that SetApiParam and SetApiResetParam edit; GameItemEquip sends the
    /// ids of the open slot's entry. Edits stay in it until the next SetUserEquippedItemsData call.
    /// </summary>
    private Dictionary<int, UserEquippedItemsData> _apiUserEquippedItemsDatas = new Dictionary<int, UserEquippedItemsData>();//api更新用

    /// <summary>
    /// Set together with _selectedUserGameItem in OnTapEquippedItemListItem and cleared by
    /// HideMenu. OnTapEquip, OnTapRemove and OnTapDetail act on the selected item.
    /// </summary>
    private EquippedItemIconListItem _selectedListItem = null;
    private UserGameItemLargeData _selectedUserGameItem = null;

    /// <summary>
    /// Non-null only when the scene was opened with a Param. In that case the info view shows only
    /// a back button, and back returns to the play-game scene when gameData is set.
    /// </summary>
    private Param _param;

    #endregion

    /// <summary>
    /// This is the scene parameter that InitWithParam accepts. Its gameData is handed to
    /// CommonScene.BackToPlayGameScene when the player leaves.
    /// </summary>
    public class Param
    {
        public Param(GameData gameData)
        {
            this.gameData = gameData;
        }

        public GameData gameData
        {
            get;
            set;
        }
    }

    /// <summary>
    /// CoPlayEquipAnimation calls this right after it starts PlayEquipAnimation, without waiting
    /// for that animation to end.
    /// </summary>
    private delegate void OnCompletePlayEquipAnimation();

    /// <summary>
    /// Info is the overview of the three slots. List is the item list for one type, opened from a
    /// slot.
    /// </summary>
    enum ViewType
    {
        Info,
        List
    }

    public override BgmId bgmId
    {
        get { return BgmId.Common; }
    }

    /// <summary>
    /// Info with a param gives OnlyBack, Info without one gives NaviWithBack, and List gives Empty,
    /// because the list view's sort footer carries its own back action (OnTapBack).
    /// </summary>
    protected override CommonScene.NaviType GetNaviType()
    {
        if (_viewType == ViewType.Info)
        {
            if (_param != null)
            {
                return CommonScene.NaviType.OnlyBack;
            }
            else
            {
                return CommonScene.NaviType.NaviWithBack;
            }
        }
        else
        {
            return CommonScene.NaviType.Empty;
        }
    }

    public override CommonScene.NaviTab GetNaviTab()
    {
        return CommonScene.NaviTab.MyPage;
    }

    protected override SceneRoot.FooterParam GetFooterParam()
    {
        // The shared footer stays empty; in list view the scene's own _footerRoot and sort footer
        // are shown instead.
        return new SceneRoot.FooterParam(CommonScene.FooterType.Empty, false);
    }

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
        // The scene file gave the item list its row prefab.
        _itemListContainer.SetListItemPrefab(Resources.Load<EquippedItemIconListItem>("EquippedItemIconListItem"));
        WireTaps("OnTapRecommended"); // as the scene file wired: the recommended equipment button
        // This cached scroll view is enabled each time ShowEquipmentList opens a list.
        _listScrollView = _itemListContainer.GetComponent<UIScrollView>();
        // Sort settings are loaded for the main player's fielding position as it stands at Awake.
        _currentGameItemSorts = GameItemListSettingInfo.LoadSettingDict(_sortSaveKey, MyUserData.Instance.mainPlayer.fieldingPositionType);

        _gameItemAmount.Setup(ProductType.GameItem, true);
    }

    private PlayerLargeData _mainPlayer;

    /// <summary>
    /// Wires the equip view's tap and long-tap callbacks, which Format sets back to null. It then
    /// starts the tutorial talk if the tutorial is active, and loads the current equipment set's
    /// name.
    /// </summary>
    public override void Init()
    {
        base.Init();
        // This player is cached here and read by the slot display, the ability totals and the
        // detail dialogs.
        _mainPlayer = MyUserData.Instance.mainPlayer;
        _equipView.OnBat = OnTapBat;
        _equipView.OnGlove = OnTapGlove;
        _equipView.OnSpike = OnTapSpike;
        _equipView.OnBatDetail = OnLongTapBat;
        _equipView.OnGloveDetail = OnLongTapGlove;
        _equipView.OnSpikeDetail = OnLongTapSpike;

        //初回チュートリアル
        if (MyUserData.Instance.IsInGameTutorial())
        {
            var defaultEquippedBat = MyUserData.Instance.userGameItems.Find((m) => m.gameItemId == 30001);//tutorialPlayer初期装備は自由投げバット
            // Equips the item locally and refills both slot dictionaries, without any server call.
            TutorialGameItemEquip(defaultEquippedBat);

            // Long-tap details are cut off during the tutorial. OnLongTapEquippedItemListItem
            // likewise returns early then, so no detail dialog can open in the middle of the
            // guided steps.
            _equipView.OnBatDetail = null;
            _equipView.OnGloveDetail = null;
            _equipView.OnSpikeDetail = null;

            var talkData = new CharacterStoryMaker(103, CharacterType.Npc, CharacterStanding.Left);
            talkData.NewStoryData();
            talkData.AddSerif(string.Format(Localization.instance.Get("tut_serif_game_phase_two_equip_before_1"), MyUserData.Instance.name), CharacterExpression.Normal);
            talkData.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_equip_before_2"), CharacterExpression.Normal);
            talkData.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_equip_before_3"), CharacterExpression.Normal);
            //チュートリアルマネージャーが必要なので外部化不可

            TalkLargeScene.Open(talkData.GetStoryData(), () =>
            {
                // Once the talk ends, the spotlight moves to the first object tagged
                // TutorialLocker, so at least one such object must exist or taggedObjs[0] throws.
                // The inner callback moves that object onto the tutorial layer.
                TutorialManager.Instance.ChangeCameraLayer();
                GameObject[] taggedObjs = GameObject.FindGameObjectsWithTag(TutorialManager.TagName.TutorialLocker.ToString());
                TutorialManager.Instance.spotlight.Show(taggedObjs[0].transform, ()=>
                {
                    TutorialManager.Instance.ChangeLayer(taggedObjs[0], true);
                }, 0.5f, 1.2f);
            });
        }

        // Sets up the avatar with no item given. OnTapEquippedItemListItem later calls SetUp with
        // the selected item to preview it.
        _equipAnimation.SetUp();
        SetCurrentEquipmentSetData();
    }

    /// <summary>
    /// The as cast yields null when sceneParam is not a Param. For example, a string parameter
    /// leaves _param null, so the scene behaves as if it were opened with no parameter at all.
    /// </summary>
    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);
        if (sceneParam != null)
        {
            _param = sceneParam as Param;
        }
        else
        {
            _param = null;
        }
    }

    public override void StartScene()
    {
        // Must run before ShowEquipmentInfo, which indexes _userEquippedItemsDatas by all three
        // priorities and would throw on an empty dictionary.
        SetUserEquippedItemsData();
        _equipStatusView.Setup(_mainPlayer.fieldingPositionType);
        //bat or gloveの装備画面を初期表示
        _currentListType = Random.Range(0, 2) == 0 ? ItemBase.ItemType.Bat : ItemBase.ItemType.Glove;
        PlayAvaterAnimation(_currentListType);
        ShowEquipmentInfo();

        // NGUI's clipRange holds the center in x and y and the size in z and w. With a safe area
        // the height becomes 570 and the center moves down by 27; without one the height is 500
        // and y is kept.
        UIPanel itemPanel = _itemListContainer.GetComponent<UIPanel>();
        if (itemPanel != null)
        {
            Vector4 v = itemPanel.clipRange;
            v.w = CameraManager.hasSafeArea ? 570 : 500;
            v.y += CameraManager.hasSafeArea ? -27 : 0;
            itemPanel.clipRange = v;
        }
        base.StartScene();
    }

    private void Update()
    {
        // Polls the list container every frame through CheckNeedAddItem for rows of this list item
        // type.
        _itemListContainer.CheckNeedAddItem<EquippedItemIconListItem>();
    }

    public override void Format()
    {
        base.Format();
        _equipView.OnBat = null;
        _equipView.OnGlove = null;
        _equipView.OnSpike = null;
        _equipView.OnBatDetail = null;
        _equipView.OnGloveDetail = null;
        _equipView.OnSpikeDetail = null;
        // OnListSetComplete removes itself when it fires. This removes a handler that is still
        // pending if the scene is formatted before the list finished setting; removing an absent
        // handler does nothing in C#.
        _itemListContainer.onSetComplete -= OnListSetComplete;
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    public override string GetHeader()
    {
        // Only list view names the item type in its header. Info view, and any type other than
        // bat, glove or spike, use the general locker header.
        if (_viewType == ViewType.List)
        {
            switch (_currentListType)
            {
                case ItemBase.ItemType.Bat:
                    return Localization.instance.Get("header_locker_equip_bat");

                case ItemBase.ItemType.Glove:
                    return Localization.instance.Get("header_locker_equip_glove");

                case ItemBase.ItemType.Spike:
                    return Localization.instance.Get("header_locker_equip_spike");

                default:
                    return Localization.instance.Get("header_locker_equip");
            }
        }
        else
        {
            return Localization.instance.Get("header_locker_equip");
        }
    }

    /// <summary>
    /// Rebuilds both slot dictionaries from MyUserData. Clearing first is needed because Add throws
    /// on a key that is already present.
    /// </summary>
    private void SetUserEquippedItemsData()
    {
        _userEquippedItemsDatas.Clear();
        _apiUserEquippedItemsDatas.Clear();

        _userEquippedItemsDatas.Add(UserGameItemLargeData.mainEquipItemPriority,  MyUserData.Instance.GetMyEquippedItemsData(UserGameItemLargeData.mainEquipItemPriority));
        _userEquippedItemsDatas.Add(UserGameItemLargeData.sub1EquipItemPriority, MyUserData.Instance.GetMyEquippedItemsData(UserGameItemLargeData.sub1EquipItemPriority));
        _userEquippedItemsDatas.Add(UserGameItemLargeData.sub2EquipItemPriority, MyUserData.Instance.GetMyEquippedItemsData(UserGameItemLargeData.sub2EquipItemPriority));

        foreach (var userEquippedItemsData in _userEquippedItemsDatas)
        {
            // Each display entry is Clone()d into the working copy that the tap handlers edit
            // before a server call.
            _apiUserEquippedItemsDatas.Add(userEquippedItemsData.Key, userEquippedItemsData.Value.Clone());
        }
    }

    #region Show Equipment

    /// <summary>
    /// Returns to the info view, showing capped ability totals and all three slots. A sub slot is
    /// locked when the league's maxGameItemPriority is below its priority. For example, a league
    /// whose maxGameItemPriority equals sub1EquipItemPriority leaves sub1 open and locks sub2
    /// whenever sub2EquipItemPriority is larger.
    /// </summary>
    private void ShowEquipmentInfo()
    {
        ShowCurrentAbility(true);

        _equipView.ShowEquipment(isLocked: false, priority: UserGameItemLargeData.mainEquipItemPriority, userId: _mainPlayer.userId, data: _userEquippedItemsDatas[UserGameItemLargeData.mainEquipItemPriority], positionType: _mainPlayer.fieldingPositionType, stamina: _mainPlayer.stamina, abilityData: _mainPlayer.GetLeagueSyncAbility());
        _equipView.ShowEquipment(isLocked: MyUserData.Instance.league.maxGameItemPriority < UserGameItemLargeData.sub1EquipItemPriority, priority: UserGameItemLargeData.sub1EquipItemPriority, userId: _mainPlayer.userId, data: _userEquippedItemsDatas[UserGameItemLargeData.sub1EquipItemPriority], positionType: _mainPlayer.fieldingPositionType, stamina: _mainPlayer.stamina, abilityData: _mainPlayer.GetLeagueSyncAbility());
        _equipView.ShowEquipment(isLocked: MyUserData.Instance.league.maxGameItemPriority < UserGameItemLargeData.sub2EquipItemPriority, priority: UserGameItemLargeData.sub2EquipItemPriority, userId: _mainPlayer.userId, data: _userEquippedItemsDatas[UserGameItemLargeData.sub2EquipItemPriority], positionType: _mainPlayer.fieldingPositionType, stamina: _mainPlayer.stamina, abilityData: _mainPlayer.GetLeagueSyncAbility());

        // _viewType is set before the header and navigation calls below, so any reread of
        // GetNaviType or GetHeader sees Info.
        _viewType = ViewType.Info;
        _equipStatusView.PlayColumnClose();
        foreach (var subSlotObject in _displayWithSubGameEquippedParam)
        {
            subSlotObject.SetActive(false);
        }
        foreach (var mainSlotObject in _hideWithSubGameEquippedParam)
        {
            mainSlotObject.SetActive(false);
        }


        ShowCurrentAbility(true);
        _equipView.gameObject.SetActive(true);
        // Everything that belongs only to list view is hidden here, the item count included, and
        // HideMenu drops any selected row.
        _footerRoot.SetActive(false);
        _itemListContainer.gameObject.SetActive(false);
        _gameItemAmount.gameObject.SetActive(false);
        _itemListColliderWidget.gameObject.SetActive(false);

        ChangeHeader(false, string.Empty);
        SetupGlobalNavi();
        SetupFooter();
        HideMenu();
    }

    /// <summary>
    /// Switches to the list for one type. A priority above the main slot means a sub slot, which
    /// gets no ability preview and no avatar change. A null priority or the main slot shows
    /// uncapped totals and changes the avatar loop. Both branches subscribe OnListSetComplete,
    /// which reveals the list once the container has finished setting it.
    /// </summary>
    private void ShowEquipmentList(ItemBase.ItemType type, int? priority, bool isListSet = true)
    {
        _viewType = ViewType.List;
        _equipView.gameObject.SetActive(false);
        _footerRoot.SetActive(true);

        // The sort footer gets the settings for this type, OnTapBack for its back button,
        // OnSelectSort for changes, and GetUserGameItems as the source of items.
        _sortFooter.SetUp(_currentGameItemSorts[type], SpriteNameUtil.ColorType.Default, OnTapBack, OnSelectSort, GetUserGameItems);

        var isNotDefault = priority != null && priority > UserGameItemLargeData.mainEquipItemPriority;
        if (isNotDefault){
            _itemListContainer.onSetComplete += OnListSetComplete;
            if (isListSet)
            {
                SetList(type);
            }
            _listScrollView.enabled = true;
        }
        else
        {
            ShowCurrentAbility();
            _itemListContainer.onSetComplete += OnListSetComplete;
            // This check must come before SetList, which overwrites _currentListType. The avatar
            // loop therefore changes only when the type really changes.
            if (_currentListType != type)
            {
                PlayAvaterAnimation(type);
            }
            if (isListSet)
            {
                SetList(type);
            }
            _listScrollView.enabled = true;
        }

        ChangeHeader(false, string.Empty);
        SetupGlobalNavi();
        SetupFooter();
    }

    /// <summary>
    /// Collects owned items of _currentListType. The main slot also lists default items; sub slots
    /// leave them out. For example, with one default bat and two others, the main slot lists three
    /// bats and a sub slot lists two.
    /// </summary>
    private List<UserGameItemLargeData> GetUserGameItems()
    {
        var isMainEquipItemPriority = _equipView.GetPriority() == UserGameItemLargeData.mainEquipItemPriority;
        var allGameItems = MyUserData.Instance.userGameItems;
        List<UserGameItemLargeData> list = allGameItems.FindAll((ugi) => ugi.gameItem.type == _currentListType && (isMainEquipItemPriority || !ugi.isDefaultItem));

        return list;
    }

    /// <summary>
    /// Sets _currentListType, sorts and filters the owned items with that type's settings, and
    /// hands one row parameter per item to the container. Each row's tap and long tap return its
    /// item to this scene.
    /// </summary>
    private void SetList(ItemBase.ItemType type)
    {
        _currentListType = type;
        GameItemListSettingInfo sortInfo = _currentGameItemSorts[type];
        List<UserGameItemLargeData> list = GetUserGameItems();
        List<UserGameItemLargeData> sortedList = sortInfo.GetList(list);

        List<ListItemParam> param = new List<ListItemParam>();
        foreach (var item in sortedList)
        {
            param.Add(new EquippedItemIconListItemParam(userItemData: item, onSelect: OnTapEquippedItemListItem, onLongSelect: OnLongTapEquippedItemListItem));
        }

        // An empty list gets one of two messages. Five bats all hidden by a filter give
        // "filter_no_game_item". No bats at all, or an empty result with no filter on, give
        // "equip_no_game_item".
        if (param.Count == 0)
        {
            if (list.Count > 0 && sortInfo.IsFiltered())
            {
                _noItemLabel.text = Localization.instance.Get("filter_no_game_item");
            }
            else
            {
                _noItemLabel.text = Localization.instance.Get("equip_no_game_item");
            }
        }

        _itemListContainer.Set<EquippedItemIconListItem>(param, true);
        _itemListContainer.Reposition(true, true, 0);
        _itemListContainer.StartSlide(16, false);
        _gameItemAmount.gameObject.SetActive(true);
    }

    private void OnListSetComplete()
    {
        // Unsubscribing first makes this a one-shot handler; each ShowEquipmentList subscribes it
        // again.
        _itemListContainer.onSetComplete -= OnListSetComplete;
        _itemListContainer.gameObject.SetActive(true);
        _itemListColliderWidget.gameObject.SetActive(true);
        _equipStatusView.PlayColumnSpread();

        // For the main slot, the main-only objects are shown and the sub-only ones hidden, and the
        // reverse for a sub slot.
        var isMainEquipItemPriority = _equipView.GetPriority() == UserGameItemLargeData.mainEquipItemPriority;
        foreach (var subSlotObject in _displayWithSubGameEquippedParam)
        {
            subSlotObject.SetActive(!isMainEquipItemPriority);
        }
        foreach (var mainSlotObject in _hideWithSubGameEquippedParam)
        {
            mainSlotObject.SetActive(isMainEquipItemPriority);
        }

    }

    /// <summary>
    /// Resets the stat preview, takes the frame off the selected row and clears that item from the
    /// avatar. Setting the selection to null means a later tap on the same row counts as a new
    /// selection.
    /// </summary>
    protected override void HideMenu()
    {
        base.HideMenu();
        _equipStatusView.ShowNotEquippedParams();
        if (_selectedListItem != null)
        {
            _selectedListItem.HideLockedFrame();
            _equipAnimation.ClearEquippedItemData();
        }
        _selectedListItem = null;
        _selectedUserGameItem = null;
    }

    #endregion

    protected override void OnTapEquip()
    {
        base.OnTapEquip();
        OnSelectEquipItem(_selectedUserGameItem);
    }

    protected override void OnTapRemove()
    {
        // Default items cannot be removed. The method returns before the base call, so the base
        // call's effects are skipped as well.
        if (_selectedUserGameItem.isDefaultItem)
            return;

        base.OnTapRemove();
        OnSelectEquipItem(_selectedUserGameItem, isReset: true);
    }

    protected override void OnTapDetail()
    {
        base.OnTapDetail();
        PopupEquipItemDialogWindow(_selectedUserGameItem);
    }

    /// <summary>
    /// Picks the detail dialog from GetActionStatus: equip allowed gives an equip button, remove
    /// allowed gives a remove button, and no action allowed gives a close button only.
    /// </summary>
    private void PopupEquipItemDialogWindow(UserGameItemLargeData targetData)
    {
        var isEquipAction = false;
        var canAction = false;
        GetActionStatus(targetData, out isEquipAction, out canAction);
        if (canAction)
        {
            if (isEquipAction)
            {
                PopupEquipDetailWindow(targetData);
            }
            else
            {
                PopupRemoveDetailWindow(targetData);
            }
        }
        else
        {
            PopupDetailWindow(targetData);
        }
    }

    private void PopupEquipDetailWindow(UserGameItemLargeData targetData)
    {
        // The dialog lets the player change the lock (isCanChangeLock is true), so the row and
        // slot lock icons are refreshed from targetData.isLocked before the equip goes ahead.
        Button.ButtonParams actionButtonParams = new Button.ButtonParams("btn_txt_equip", () =>
        {
            UpdateListItemLockSprite(targetData);
            OnSelectEquipItem(targetData);
        });

        PopupDetailWindow(targetData, actionButtonParams: actionButtonParams);
    }

    private void PopupRemoveDetailWindow(UserGameItemLargeData targetData)
    {
        var actionButtonParams = new Button.ButtonParams("btn_txt_reject", () =>
        {
            UpdateListItemLockSprite(targetData);
            OnSelectEquipItem(targetData, isReset: true);
        });

        PopupDetailWindow(targetData, actionButtonParams: actionButtonParams);
    }

    /// <summary>
    /// The item may have no row, for example when opened from the info view, so the row is updated
    /// only when one is found. The current slot columns are always updated.
    /// </summary>
    public void UpdateListItemLockSprite(UserGameItemLargeData targetData)
    {
        EquippedItemIconListItem listItem = GetListItem(targetData);
        if (listItem != null)
        {
            listItem.DisplayItemIconLockSprite(targetData.isLocked);
        }

        _equipView.GetCurrentColumns().UpdateLockSprite(targetData);
    }

    private void PopupDetailWindow(UserGameItemLargeData targetData, Button.ButtonParams closeButtonParams = null, Button.ButtonParams actionButtonParams = null)
    {
        //画面からはEquipGetDialogは表示されず、シーンの切り替えが必要なため、ボタンもここで生成しないと遷移回数が正しく計算できず、ボタンの色がおかしい
        //もしくはButtonParamsをnullでもコール時にシステム生成のパラメータで補う
        if (closeButtonParams == null)
        {
            closeButtonParams = new Button.ButtonParams("btn_txt_close", () =>
            {
                UpdateListItemLockSprite(targetData);
            });
        }

        // Opens the dialog as an added scene, using the player's position and league-synced
        // ability, with the lock icon shown and changeable.
        SceneManager.Instance.AddScene<EquipItemDialogWindow>(sceneParam: new EquipItemDialogWindow.GameItemWindowParams(positionType: _mainPlayer.fieldingPositionType, abiity: _mainPlayer.GetLeagueSyncAbility(), userGameItemData: targetData, player: _mainPlayer, closeButtonParams: closeButtonParams, actionButtonParams: actionButtonParams, isDisplayLockIcon: true, isCanChangeLock: true));
    }

    /// <summary>
    /// The clear shield stays up from the start, through the 0.2 s wait, until after onComplete has
    /// run. The equip sound and animation start just before onComplete is called.
    /// </summary>
    private System.Collections.IEnumerator CoPlayEquipAnimation(OnCompletePlayEquipAnimation onComplete, EquipAnimation.AnimationType animationType = EquipAnimation.AnimationType.None)
    {
        ShieldManager.Instance.DisplayClearShield();
        _equipAnimation.ClearSwitchEquippedItemData();

        yield return new WaitForSeconds(0.2f);

        SoundManager.Instance.PlaySE(SeId.Equip);
        _equipAnimation.PlayEquipAnimation(animationType);

        onComplete();
        ShieldManager.Instance.HideClearShield();
    }

    /// <summary>
    /// Each of the four ability types for the player's position shows the equipment sum plus the
    /// league-synced base value. Capped mode uses cappedValue and passes the cap flags. For
    /// example, a sum of 120 capped to 100 plus a base of 50 shows 150 flagged as capped, while
    /// uncapped mode shows 170. The type list needs at least four entries.
    /// </summary>
    private void ShowCurrentAbility(bool isCapped = false)
    {
        var currentAbility = GetEquippedAbilityData();
        var leagueSyncAbility = _mainPlayer.GetLeagueSyncAbility();

        AbilityType[] types = _mainPlayer.fieldingPositionType.GetAbilityTypeList();

        if (isCapped)
        {
            _equipStatusView.ShowCurrentParams(
                param0: currentAbility.GetSumData(types[0]).cappedValue + leagueSyncAbility.GetAbilityValue(types[0]),
                param1: currentAbility.GetSumData(types[1]).cappedValue + leagueSyncAbility.GetAbilityValue(types[1]),
                param2: currentAbility.GetSumData(types[2]).cappedValue + leagueSyncAbility.GetAbilityValue(types[2]),
                param3: currentAbility.GetSumData(types[3]).cappedValue + leagueSyncAbility.GetAbilityValue(types[3]),
                isCappedParam0: currentAbility.GetSumData(types[0]).isCapped,
                isCappedParam1: currentAbility.GetSumData(types[1]).isCapped,
                isCappedParam2: currentAbility.GetSumData(types[2]).isCapped,
                isCappedParam3: currentAbility.GetSumData(types[3]).isCapped);
        }
        else
        {
            _equipStatusView.ShowCurrentParams(
                param0: currentAbility.GetSumData(types[0]).value + leagueSyncAbility.GetAbilityValue(types[0]),
                param1: currentAbility.GetSumData(types[1]).value + leagueSyncAbility.GetAbilityValue(types[1]),
                param2: currentAbility.GetSumData(types[2]).value + leagueSyncAbility.GetAbilityValue(types[2]),
                param3: currentAbility.GetSumData(types[3]).value + leagueSyncAbility.GetAbilityValue(types[3]));
        }
    }

    /// <summary>
    /// Computes the ability as it is now and as it would be with this item in its type's main-slot
    /// place, then shows the per-type difference using uncapped values. For example, a current
    /// value of 40 and a changed value of 55 show +15.
    /// </summary>
    private void ShowEquippedAbility(UserGameItemLargeData userGameItem)
    {
        var currentAbility = GetEquippedAbilityData();
        EquippedAbilityData changedAbility = null;

        switch (userGameItem.gameItem.type)
        {
            case ItemBase.ItemType.Glove:
                changedAbility = GetEquippedAbilityData(gloveUserGameItem: userGameItem);
                break;

            case ItemBase.ItemType.Bat:
                changedAbility = GetEquippedAbilityData(batUserGameItem: userGameItem);
                break;

            case ItemBase.ItemType.Spike:
                changedAbility = GetEquippedAbilityData(spikeUserGameItem: userGameItem);
                break;

            default:
                break;
        }

        var types = _mainPlayer.fieldingPositionType.GetAbilityTypeList();
        var diff = new int[4];
        for (int i = 0; i < types.Length; i++)
        {
            var type = types[i];
            var currentValue = currentAbility.GetSumData(type).value;
            var changedValue = changedAbility.GetSumData(type).value;
            diff[i] = changedValue - currentValue;
        }

        _equipStatusView.ShowEquippedParams(param0: diff[0], param1: diff[1], param2: diff[2], param3: diff[3]);
    }

    private void PlayAvaterAnimation(ItemBase.ItemType type)
    {
        _equipAnimation.PlayLoopAnimation(_equipAnimation.GetAnimationType(type));
    }

    /// <summary>
    /// Clears the given type in the working-copy entry of the slot open in the equip view, creating
    /// an all-null entry first if that slot has none. Other types in the entry are kept, and types
    /// other than the three leave it unchanged.
    /// </summary>
    private void SetApiResetParam(ItemBase.ItemType gemeItemType)
    {
        if (!_apiUserEquippedItemsDatas.ContainsKey(_equipView.GetPriority()))
        {
            _apiUserEquippedItemsDatas[_equipView.GetPriority()] = new UserEquippedItemsData(null, null, null);
        }

        var userEquippedItemsData = _apiUserEquippedItemsDatas[_equipView.GetPriority()];

        switch (gemeItemType)
        {
            case ItemBase.ItemType.Glove:
                userEquippedItemsData.glove = null;
                break;

            case ItemBase.ItemType.Bat:
                userEquippedItemsData.bat = null;
                break;

            case ItemBase.ItemType.Spike:
                userEquippedItemsData.spike = null;
                break;
        }
    }

    /// <summary>
    /// Puts the item into its type's place in the working-copy entry of the open slot.
    /// GameItemEquip later sends that slot's bat, glove and spike ids together.
    /// </summary>
    private void SetApiParam(UserGameItemLargeData userGameItem)
    {
        if (!_apiUserEquippedItemsDatas.ContainsKey(_equipView.GetPriority()))
        {
            _apiUserEquippedItemsDatas[_equipView.GetPriority()] = new UserEquippedItemsData(null, null, null);
        }

        var userEquippedItemsData = _apiUserEquippedItemsDatas[_equipView.GetPriority()];

        switch (userGameItem.gameItem.type)
        {
            case ItemBase.ItemType.Glove:
                userEquippedItemsData.glove = userGameItem;
                break;

            case ItemBase.ItemType.Bat:
                userEquippedItemsData.bat = userGameItem;
                break;

            case ItemBase.ItemType.Spike:
                userEquippedItemsData.spike = userGameItem;
                break;

            default:
                break;
        }
    }

    #region Button actions

    private void OnLongTapEquippedItemListItem(object obj)
    {
        if (MyUserData.Instance.IsInGameTutorial())
            return;
        
        // This direct cast throws on a non-item object, while null passes the cast and is skipped
        // by the check below.
        var userGameItem = (UserGameItemLargeData)obj;
        if (userGameItem != null)
        {
            PopupEquipItemDialogWindow(userGameItem);
        }
    }

    /// <summary>
    /// Scans the loaded rows for the one whose item compares == to the given item and returns the
    /// first match, or null if there is none. Every row must be an EquippedItemIconListItem, or the
    /// cast throws.
    /// </summary>
    private EquippedItemIconListItem GetListItem(UserGameItemLargeData gameItemData)
    {
        foreach (var item in _itemListContainer.items)
        {
            var listItem = ((EquippedItemIconListItem)item);
            if (listItem.userGameItemData == gameItemData)
            {
                return listItem;
            }
        }
        return null;
    }

    private void OnTapEquippedItemListItem(object obj)
    {
        // The selected item is stored even when no row is found or the row is already selected.
        // Only a new, different row goes on to the frame, menu and preview steps below.
        _selectedUserGameItem = (UserGameItemLargeData)obj;
        EquippedItemIconListItem listItem = GetListItem(_selectedUserGameItem);

        if (listItem != null && _selectedListItem != listItem)
        {
            if (_selectedListItem != null)
            {
                _selectedListItem.HideLockedFrame();
            }

            _selectedListItem = listItem;
            _selectedListItem.ShowLockedFrame();

            var isEquipAction = false;
            var canAction = false;

            GetActionStatus(_selectedUserGameItem, out isEquipAction, out canAction);
            ShowMenu(isEquipAction, canAction);

            // The stat and avatar preview applies only to the main slot, because
            // GetEquippedAbilityData always works from the main slot.
            if (_equipView.GetPriority() == UserGameItemLargeData.mainEquipItemPriority)
            {
                ShowEquippedAbility(_selectedUserGameItem);
                _equipAnimation.SetUp(_selectedListItem.userGameItemData.gameItem);
            }

            if (MyUserData.Instance.IsInGameTutorial())
            {
                TutorialManager.Instance.RevertLayer();
                TutorialManager.Instance.spotlight.Hide();
                TutorialManager.Instance.ChangeCameraLayer();
                // Invoke calls the method by name string after 0.5 s, so the string must match the
                // method name exactly.
                Invoke("ShowSpotlightForEquipButton", 0.5f);
            }
        }
    }

    /// <summary>
    /// Sets the two outputs. An unequipped item can be equipped. An item equipped in this slot
    /// gives remove, or no action if it is a default item. An item equipped in another slot can be
    /// moved into the main slot but gives no action for a sub slot. For example, a bat in sub1
    /// viewed from the main slot gives equip and can act.
    /// </summary>
    private void GetActionStatus(UserGameItemLargeData userGameItem, out bool isEquipAction, out bool canAction)
    {
        var priority = _equipView.GetPriority();
        isEquipAction = true;
        canAction = true;

        if (userGameItem.isEquipped)
        {
            if (userGameItem.priority == priority)
            {
                isEquipAction = false;
            }
            else if (priority > UserGameItemLargeData.mainEquipItemPriority)
            {
                canAction = false;
            }
        }

        if (!isEquipAction && userGameItem.isDefaultItem)
        {
            canAction = false;
        }
    }

    private void ShowSpotlightForEquipButton()
    {
        TutorialManager.Instance.spotlight.Show(_rightButtonRoot.transform, () =>
        {
            TutorialManager.Instance.ChangeLayer(_equipButtonObj, true);
        }, 0.5f, 1.2f);
    }

    /// <summary>
    /// ゲームアイテムの装備変更
    /// </summary>
    /// <param name="userGameItem"></param>
    private void OnSelectEquipItem(UserGameItemLargeData userGameItem, bool isReset = false)
    {
        // The working copy is edited first because GameItemEquip reads the slot's ids from
        // _apiUserEquippedItemsDatas.
        if (isReset)
        {
            SetApiResetParam(userGameItem.gameItem.type);
        }
        else
        {
            SetApiParam(userGameItem);
        }

        GameItemEquip(userGameItem, isReset);
    }

    /// <summary>
    /// The tutorial applies the change locally and plays the animation. Otherwise the open slot's
    /// working ids go to the server. On success the dictionaries are refilled; the main slot then
    /// plays the equip animation, or for a remove the sound plus clearing the avatar item. A sub
    /// slot goes straight to the result dialog. Failures go to HandleError.
    /// </summary>
    private void GameItemEquip(UserGameItemLargeData targetUserGameItem, bool isRemove = false)
    {
        //初回チュートリアル用に通信をスキップ
        if (MyUserData.Instance.IsInGameTutorial())
        {
            TutorialGameItemEquip(targetUserGameItem, isRemove);

            StartCoroutine(CoPlayEquipAnimation(() =>
            {
                TutorialManager.Instance.spotlight.Hide();
                TutorialManager.Instance.RevertLayer();
                PopupEquipResultDialogWindow(targetUserGameItem, isRemove);
            }));
            return;
        }

        var priority = _equipView.GetPriority();
        // Priority is read once for the request. The success callback reads GetPriority again when
        // it runs.
        LockerServiceGenerated.New().GameItemEquip(priority: priority, batId: _apiUserEquippedItemsDatas[priority].batId, gloveId: _apiUserEquippedItemsDatas[priority].gloveId, spikeId: _apiUserEquippedItemsDatas[priority].spikeId, onSuccess: () =>
        {
            SetUserEquippedItemsData();
            if (_equipView.GetPriority() == UserGameItemLargeData.mainEquipItemPriority)
            {
                if (!isRemove)
                {
                    StartCoroutine(CoPlayEquipAnimation(() =>
                    {
                        PopupEquipResultDialogWindow(targetUserGameItem, isRemove);
                    }));
                }
                else
                {
                    SoundManager.Instance.PlaySE(SeId.Equip);
                    _equipAnimation.ClearEquippedItemData();
                    PopupEquipResultDialogWindow(targetUserGameItem, isRemove);
                }
            }
            else
            {
                PopupEquipResultDialogWindow(targetUserGameItem, isRemove);
            }
        }, onFailure: SystemMessageManager.Instance.HandleError);
    }

    /// <summary>
    /// Marks every owned item of the target's type: the target is equipped in the main slot and the
    /// others are unequipped with priority 0. For example, with bats A and B and target B, B
    /// becomes main and A drops to 0, while gloves and spikes are left alone.
    /// </summary>
    private void TutorialGameItemEquip(UserGameItemLargeData targetUserGameItem, bool isRemove = false)
    {
        foreach (UserGameItemLargeData u in MyUserData.Instance.userGameItems)
        {
            //"強制的に装備"
            if (u.gameItem.type == targetUserGameItem.gameItem.type)
            {
                //ローカルの対象アイテムをメイン装備にする
                if (u.gameItemId == targetUserGameItem.gameItemId)
                {
                    u.isEquipped = true;
                    u.priority = UserGameItemLargeData.mainEquipItemPriority;
                }
                else
                {
                    u.isEquipped = false;
                    u.priority = 0;
                }
            }
        }

        MyUserData.Instance.mainPlayer.equippedItem.bat = targetUserGameItem.gameItemId;

        //clientのMyUserData上にも反映させ、リロードに対応する
        SetUserEquippedItemsData();
    }


    private void GameItemEquipRecommend()
    {
        // The server picks the equipment. On success both dictionaries are refilled, and the Stand
        // animation plays before the result dialog.
        LockerServiceGenerated.New().GameItemEquipRecommend(onSuccess: () =>
        {
            SetUserEquippedItemsData();

            StartCoroutine(CoPlayEquipAnimation(() =>
            {
                PopupEquipRecommendResultDialogWindow();
            }, EquipAnimation.AnimationType.Stand));
        }, onFailure: SystemMessageManager.Instance.HandleError);
    }


    private void PopupEquipResultDialogWindow(UserGameItemLargeData userGameItem, bool isRemove = false)
    {
        // A null item opens no dialog, so nothing here leads back to the info view in that case.
        if (userGameItem == null)
        {
            return;
        }

        GameItemData gameItem = userGameItem.gameItem;

        string title;
        string message;

        if (isRemove)
        {
            title = Localization.instance.Get("locker_equip_remove_success_title");
            message = string.Format(Localization.instance.Get("locker_equip_remove_success_message"), gameItem.name);
        }
        else
        {
            title = Localization.instance.Get("locker_equip_success_title");
            message = string.Format(Localization.instance.Get("locker_equip_success_message"), gameItem.name);
        }
        ItemDialogWindow.WindowParams param = new ItemDialogWindow.WindowParams(userGameItem)
        {
            windowTitle = title,
            message = message,
        };

        // Closing the dialog returns to the info view. In the tutorial it also marks the equip
        // step done, plays the follow-up talk, then writes the listed fields onto the shared game
        // state and changes to GameMainScene.
        param.closeButtonParams.onClicked = () =>
        {
            ShowEquipmentInfo();
            if (MyUserData.Instance.IsInGameTutorial())
            {
                //CoachPage
                TutorialManager.Instance.ChangeCameraLayer();
                FirstTutorialState tutorialState = TutorialServiceGenerated.New().GetFirstTutorialState();
                tutorialState.equipedGameItem = true;

                CharacterStoryMaker talkData = new CharacterStoryMaker(103, CharacterType.Npc, CharacterStanding.Left);
                talkData.NewStoryData();
                talkData.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_equip_afeter_1"), CharacterExpression.Normal);
                talkData.AddSerif(Localization.instance.Get("tut_serif_game_phase_two_equip_afeter_2"), CharacterExpression.Joy);
                //チュートリアルマネージャーが必要なので外部化不可
                StoryData story = talkData.GetStoryData();

                TalkBase.TalkCompleteDelegate TalkCompleteAction = () =>
                {
                    TutorialManager.Instance.RevertLayer();
                    GameState tutorialGameState = GameServiceGenerated.New().GetState();
                    tutorialGameState.selectedGame.data.status = GameMinimumData.GameStatus.WaitingDeploy;
                    tutorialGameState.selectedGame.data.currentInning = 3;
                    tutorialGameState.selectedGame.playStartInning = 4;//start
                    tutorialGameState.selectedGame.playEndInning = 3;//end

                    SceneManager.Instance.ChangeScene<GameMainScene>(null, true);
                };
                
                //カスタマイズが必要なボタンテキストだが、多言語対応で汎用化してくれているので右側制御不可のためLabelにする
                Button.ButtonParamsForLabelText buttonParam = new Button.ButtonParamsForLabelText(labelText: Localization.instance.Get("tut_button_locker_equipment_item_after"),onClicked: null, playSound: SeId.Button);

                TalkLargeScene.Open(story: story, onComplete: TalkCompleteAction,onTalkComplete:null, closeType: TalkLargeScene.CloseType.Auto, shield: true, buttonParams: buttonParam);
            }
        };

        SceneManager.Instance.AddScene<ItemDialogWindow>(sceneParam: param);
    }

    private void PopupEquipRecommendResultDialogWindow()
    {
        // The result dialog returns to the info view once it has closed.
        DialogWindow.Open(
            Localization.instance.Get("locker_equip_recommend_success_title"),
            Localization.instance.Get("locker_equip_recommend_success_message"),
            new Button.ButtonParams(Button.CommonButtonSpriteName.Ok),
            onCloseComplete: ()=>
            {
                ShowEquipmentInfo();
            });
    }

    private void PopupEquipResetResultDialogWindow()
    {
        DialogWindow.Open(
            Localization.instance.Get("locker_equip_reset_success_title"),
            Localization.instance.Get("locker_equip_reset_success_message"),
            new Button.ButtonParams(Button.CommonButtonSpriteName.Ok),
            onCloseComplete: ()=>
            {
                ShowEquipmentInfo();
            });
    }

    /// <summary>
    /// An item passed for a place replaces the one in that place, and the rest come from the main
    /// slot's display data. For example, passing only a bat keeps the main glove and spike. The
    /// league is passed along with the three items.
    /// </summary>
    private EquippedAbilityData GetEquippedAbilityData(UserGameItemLargeData gloveUserGameItem = null, UserGameItemLargeData batUserGameItem = null, UserGameItemLargeData spikeUserGameItem = null)
    {
        var gloveData = gloveUserGameItem != null ? gloveUserGameItem : _userEquippedItemsDatas[UserGameItemLargeData.mainEquipItemPriority].glove;
        var batData = batUserGameItem != null ? batUserGameItem : _userEquippedItemsDatas[UserGameItemLargeData.mainEquipItemPriority].bat;
        var spikeData = spikeUserGameItem != null ? spikeUserGameItem : _userEquippedItemsDatas[UserGameItemLargeData.mainEquipItemPriority].spike;

        var gameItems = new List<UserGameItemLargeData>() { gloveData, batData, spikeData };
        var equippedAbilityData = new EquippedAbilityData(gameItems, MyUserData.Instance.league);

        return equippedAbilityData;
    }

    private void ShowGameItemDetailWhenLongTap(ItemBase.ItemType type, int priority)
    {
        // The priority must be one of the three keys, or this lookup throws. An empty place in the
        // slot opens nothing.
        var userEquippedItemsData = _userEquippedItemsDatas[priority];

        UserGameItemLargeData userGameItem = null;
        switch (type)
        {
            case ItemBase.ItemType.Bat:
                userGameItem = userEquippedItemsData.bat;
                break;
            case ItemBase.ItemType.Glove:
                userGameItem = userEquippedItemsData.glove;
                break;
            case ItemBase.ItemType.Spike:
                userGameItem = userEquippedItemsData.spike;
                break;
            default:
                break;
        }

        if (userGameItem != null)
        {
            PopupDetailWindow(userGameItem);
        }
    }

    private void OnTapBat(int priority)
    {
        ShowEquipmentList(ItemBase.ItemType.Bat, priority);
        // In the tutorial the current spotlight is hidden, and one second later SpotlightBatIcon
        // is called by name.
        if (MyUserData.Instance.IsInGameTutorial())
        {
            TutorialManager.Instance.spotlight.Hide();
            Invoke("SpotlightBatIcon", 1f);
        }
    }

    private void OnLongTapBat(int priority)
    {
        ShowGameItemDetailWhenLongTap(ItemBase.ItemType.Bat, priority);
    }

    /// <summary>
    /// チュートリアルの装備画面でのみ使用されるexecute
    /// </summary>
    private void SpotlightBatIcon()
    {
        int gameItemID = 31998;
        // Only rows already in the container when the call fires are scanned. The first match gets
        // the layer change and the spotlight; with no match, nothing is shown.
        foreach (var item in _itemListContainer.items)
        {
            var tempItem = ((EquippedItemIconListItem)item).userGameItemData;
            if (tempItem.gameItemId == gameItemID)
            {
                TutorialManager.Instance.ChangeLayer(item.gameObject, true);
                TutorialManager.Instance.spotlight.Show(item.transform, null, 0f, 1.2f);
                break;
            }
        }
    }

    private void OnTapGlove(int priority)
    {
        ShowEquipmentList(ItemBase.ItemType.Glove, priority);
    }

    private void OnLongTapGlove(int priority)
    {
        ShowGameItemDetailWhenLongTap(ItemBase.ItemType.Glove, priority);
    }

    private void OnTapSpike(int priority)
    {
        ShowEquipmentList(ItemBase.ItemType.Spike, priority);
    }

    private void OnLongTapSpike(int priority)
    {
        ShowGameItemDetailWhenLongTap(ItemBase.ItemType.Spike, priority);
    }

    private void OnTapRecommended()
    {
        // Choosing No only closes the dialog; Yes sends the recommendation request.
        DialogWindow.Open(
            Localization.instance.Get("confirm"),
            Localization.instance.Get("locker_equip_recommend_confirm_message"),
            new Button.ButtonParams(Button.CommonButtonSpriteName.No, null, SeId.Cancel),
            new Button.ButtonParams(Button.CommonButtonSpriteName.Yes,
                () =>
                {
                    GameItemEquipRecommend();
                }, SeId.OK),
            onCloseComplete: null);
    }

    private void OnTapBack()
    {
        // The sort footer and the Android back button share this handler. Info leaves the scene
        // and List returns to the info view.
        switch (_viewType)
        {
            case ViewType.Info:
                OnGlobalNaviBack();
                break;
            case ViewType.List:
                ShowEquipmentInfo();
                break;
            default:
                Debug.LogError("None");
                break;
        }
    }

    /// <summary>
    /// ソートが変更されたときのハンドラ。
    /// </summary>
    /// <param name="sortInfo">ソート情報</param>
    private void OnSelectSort(GameItemListSettingInfo sortInfo)
    {
        // The selection is dropped before the rows are rebuilt. The new setting is stored for the
        // current type, saved under the scene key, and the list is rebuilt with it.
        ShowCurrentAbility(false);
        HideMenu();
        _currentGameItemSorts[_currentListType] = sortInfo;
        GameItemListSettingInfo.SaveSetting(_currentListType, _currentGameItemSorts[_currentListType], sceneKey: _sortSaveKey);
        SetList(_currentListType);
    }

    public override void OnAndroidBackButton()
    {
        OnTapBack();
    }
    public override void OnGlobalNaviBack()
    {
        // Back returns to the play-game scene only when a param with game data was given;
        // otherwise it goes back to the previous scene.
        if (_param != null && _param.gameData != null)
        {
            CommonScene.BackToPlayGameScene(_param.gameData);
        }
        else
        {
            SceneManager.Instance.BackScene();
        }
    }

    /// <summary>
    /// Set at Init and again after a set change has been confirmed. Renaming reads its name and set
    /// number.
    /// </summary>
    private UserGameItemEquipmentSetData _currentEquipmentSet;
    private void SetCurrentEquipmentSetData()
    {
        _currentEquipmentSet = MyUserData.Instance.GetCurrentGameItemEquipmentSet();
        UpdateSetName(_currentEquipmentSet.name);
    }

    protected override void OnTapChangeSet()
    {
        EquipmentSetChangeDialogWindow.Open(MyUserData.Instance.userGameItemEquipmentSetList, OnChangeSet);
    }

    private void OnChangeSet(UserEquipmentSetEntity equipmentSet)
    {
        // The server equips the chosen set number. The dictionaries are refilled and the Stand
        // animation plays. The stored set and the info view are refreshed only after the success
        // dialog closes.
        LockerServiceGenerated.New().GameItemEquipmentSetEquip(setNumber: equipmentSet.setNumber, onSuccess: () =>
        {
            SetUserEquippedItemsData();
            StartCoroutine(CoPlayEquipAnimation(() =>
            {
                var message = string.Format(Localization.instance.Get("locker_equip_equipment_set_success_message"), equipmentSet.name);
                DialogWindow.Open(
                    Localization.instance.Get("locker_equip_equipment_set_success_title"),
                    message,
                    new Button.ButtonParams(Button.CommonButtonSpriteName.Ok),
                    onCloseComplete: () =>
                    {
                        SetCurrentEquipmentSetData();
                        ShowEquipmentInfo();
                    });
            }, EquipAnimation.AnimationType.Stand));
        }, onFailure: SystemMessageManager.Instance.HandleError);
    }

    protected override void OnTapRenameSet()
    {
        PopupSetNameInputDialogWindow(_currentEquipmentSet.name);
    }

    protected override void OnInputSetName(string setName)
    {
        // Sends the new name for the current set number; failures go to HandleError.
        LockerServiceGenerated.New().GameItemEquipmentSetChangeName(setNumber: _currentEquipmentSet.setNumber, name: setName, onSuccess: () =>
        {
            PopupUpdateSetNameResultDialogWindow(_currentEquipmentSet.name);
        }, onFailure: SystemMessageManager.Instance.HandleError);
    }

    #endregion
}
