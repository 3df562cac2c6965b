/*
 * Lets the user pick game items from three tabs (bat, glove and spike), each listed through its
 * own sort and filter setting. InitWithParam splits the items by tab and sets a single or
 * multi-selection layout, depending on whether a multi-selection controller is given. StartScene
 * then builds the list through UpdateSortInfo and SetGameItemList. In single mode, a tap opens an
 * equip dialog whose decide button closes the window and passes the item to onConfirm. In multi
 * mode, taps toggle selections and long taps open the dialog. The tab index and settings are
 * static, so they persist after the window closes.
 */
using System.Collections.Generic;
using Beltelio;
using static Obtero.Const;
using Obtero.Models.Data;
using UnityEngine;

public class GameItemSelectWindow : WindowSceneRoot
{
    public class WindowParam
    {
        public WindowParam(PlayerLargeData player, List<UserGameItemLargeData> userGameItems, OnConfirm onConfirm, OnClose onClose, PracticeGameItemMultiSelectionController multiSelectionController = null)
        {
            this.player = player;
            this.userGameItems = userGameItems;
            this.onConfirm = onConfirm;
            this.onClose = onClose;
            this.multiSelectionController = multiSelectionController;
        }

        public PlayerLargeData player { get; set; }

        public List<UserGameItemLargeData> userGameItems { get; set; }

        public OnConfirm onConfirm { get; set; }

        public OnClose onClose { get; set; }

        public PracticeGameItemMultiSelectionController multiSelectionController { get; private set; }
    }

    public delegate void OnConfirm(UserGameItemLargeData userGameItem);

    public delegate void OnClose();

    [SerializeField]
    private LoopListContainer _itemListContainer;

    [SerializeField]
    private TabController _tabController;

    [SerializeField]
    private UISprite _sortOrderSprite;

    [SerializeField]
    private UISprite _sortTypeSprite;

    [SerializeField]
    private UISprite _filterLabelSprite;
    
    [SerializeField]
    private UISprite _filterBaseSprite;

    /// <summary>
    /// Key under which the sort settings are loaded and saved.
    /// </summary>
    private static string _sortSaveKey = "practice";

    [SerializeField]
    private UIAtlas _itemDialogAtlas;

    [SerializeField]
    private UISprite _closeButtonText;

    [SerializeField]
    private UILabel _selectionCount;

    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private GameObject _selectedNumberRoot;

    [SerializeField]
    private UIAtlas _defaultAtlas;

    [SerializeField]
    private UIAtlas _multiSelectionAtlas;

    [SerializeField]
    private BoxCollider _filterCollider;

    [SerializeField]
    private UISprite _filterBackground;

    [SerializeField]
    private UISprite _filterOrder;

    [SerializeField]
    private GameObject _unselectButton;

    [SerializeField]
    private GameObject _deselectAllButton;

    private PlayerLargeData            _player;
    private List<UserGameItemLargeData>[] _userGameItems;
    private OnConfirm                  _onConfirm;
    private OnClose                    _onClose;

    private PracticeGameItemMultiSelectionController _multiSelectionController;

    /// <summary>
    /// Static, so the window reopens on the last tab used.
    /// </summary>
    private static int _currentTabIndex;

    /// <summary>
    /// Static per-item-type sort and filter settings, loaded on the first InitWithParam and reused
    /// by every later opening.
    /// </summary>
    private static Dictionary<ItemBase.ItemType, GameItemListSettingInfo> _sortSettingInfo;

    public static void Open(WindowParam param)
    {
        Singleton<SceneManager>.Instance.AddScene<GameItemSelectWindow>(null, param, false);
    }

    public override void Awake()
    {
        base.Awake();
        // as the scene file filled: the list's row prefab; and wired: the button that picks no item;
        // as the prefab wired: the sort type button, the filter button and the close (decide) button; the deselect-all button that several items show in its place picks none too
        _itemListContainer.SetListItemPrefab(Resources.Load<PracticeGameItemListItem>("PracticeGameItemListItem"));
        WireTaps(new[] { _unselectButton, _deselectAllButton, _filterCollider.gameObject, _filterBaseSprite.gameObject, _closeButtonText.gameObject }, new[] { "OnTapUnselected", "OnTapUnselected", "OnTapSortType", "OnTapSortOrder", "Close" });
    }

    public override void Init()
    {
        base.Init();
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        var param = (WindowParam)sceneParam;

        // With no param, the window keeps no items or confirm callback and skips the layout setup;
        // _onClose keeps its previous value.
        if (param == null)
        {
            _player       = null;
            _userGameItems = null;
            _onConfirm    = null;

            return;
        }

        _player       = param.player;
        // Splits the items into three tab lists by type via TabIndexToItemType; items of any other
        // type appear in no tab.
        _userGameItems = new List<UserGameItemLargeData>[3];

        for (var i = 0; i < 3; i++)
        {
            var type = TabIndexToItemType(i);

            _userGameItems[i] = param.userGameItems.FindAll(
                item =>
                {
                    return item.gameItem.type == type;
                });
        }

        _onConfirm = param.onConfirm;
        _onClose   = param.onClose;

        _multiSelectionController = param.multiSelectionController;

        // Multi-selection mode moves the title, shows the selection count, widens the filter
        // button to 390 by 85, and swaps the unselect button for the deselect-all button.
        if (_multiSelectionController != null)
        {
            _title.transform.LocalX(-105);

            _selectedNumberRoot.SetActive(true);
            _sortTypeSprite.atlas = _multiSelectionAtlas;
            _sortTypeSprite.transform.LocalX(-35);

            _filterCollider.size = new Vector3(390, 85, 0);
            _filterCollider.transform.localPosition = new Vector3(-79, -4, 0);

            _filterBackground.width  = 390;
            _filterBackground.height = 85;

            _filterOrder.transform.LocalX(150);

            _unselectButton.SetActive(false);
            _deselectAllButton.SetActive(true);
        }
        else
        {
            _selectedNumberRoot.SetActive(false);
            _deselectAllButton.SetActive(false);
            _unselectButton.SetActive(true);

            _title.transform.LocalX(0);
        }

        // Reopens on the tab stored in _currentTabIndex.
        _tabController.ChangeTabView(_currentTabIndex, true);

        if (_sortSettingInfo == null)
        {
            _sortSettingInfo = new Dictionary<ItemBase.ItemType, GameItemListSettingInfo>();
            // Loaded with this player's fieldingPositionType only on the first opening; later
            // openings reuse the same settings whatever the player.
            _sortSettingInfo = GameItemListSettingInfo.LoadSettingDict(_sortSaveKey, _player.fieldingPositionType);
        }

        // In multi-selection mode the close button shows the decide text.
        if (_multiSelectionController != null)
        {
            _closeButtonText.atlas       = _multiSelectionAtlas;
            _closeButtonText.spriteName  = "text_decide";
            _closeButtonText.MakePixelPerfect();
        }
    }

    public override void InitAsync(System.Action onComplete)
    {
        // Clears the list and hides the empty-list view before the base initialisation, so earlier
        // contents do not show.
        SlideObject.slideDirection = SlideObject.SlideDirection.Left;
        _itemListContainer.Clear();
        _itemListContainer.NoItemRootSetActive(false);

        base.InitAsync(onComplete);
    }

    public override void StartScene()
    {
        base.StartScene();
        // Builds the first list for the current tab through UpdateSortInfo.
        var itemType = TabIndexToItemType(_currentTabIndex);
        UpdateSortInfo(_sortSettingInfo[itemType]);

        // Long tap is enabled on each list item, but OnLongTapGameItem only acts in
        // multi-selection mode.
        foreach (var item in _itemListContainer.items)
        {
            item.isLongTapEnable = true;
        }
    }

    public override void Format()
    {
        base.Format();
    }

    /// <summary>
    /// Tabs 0, 1 and 2 map to Bat, Glove and Spike; any other index falls back to Bat.
    /// </summary>
    private ItemBase.ItemType TabIndexToItemType(int tabIndex)
    {
        switch (tabIndex)
        {
        case 0:     return ItemBase.ItemType.Bat;

        case 1:     return ItemBase.ItemType.Glove;

        case 2:     return ItemBase.ItemType.Spike;
        }

        return ItemBase.ItemType.Bat;
    }

    private void SetGameItemList(System.Action onComplete = null)
    {
        var items       = _userGameItems[_currentTabIndex];
        var settingInfo = _sortSettingInfo[TabIndexToItemType(_currentTabIndex)];
        // GetList applies the tab's sort and filter setting to the tab's items.
        var sortedItems = settingInfo.GetList(items);

        // 成長済み経験値のアイテムを最後尾に移動
        var maxList = sortedItems.FindAll(item => { return item.isMaxExperiencePoint; });
        // FindAll keeps the order, so maxed items move to the end in their sorted order; for
        // example, A(max), B, C(max), D becomes B, D, A, C.
        sortedItems.RemoveAll(item => { return item.isMaxExperiencePoint; });
        sortedItems.AddRange(maxList);

        var list = new List<ListItemParam>();

        foreach (var item in sortedItems)
        {
            // Items whose gameItem cannot gain experience are left out of the list.
            if (!item.gameItem.canGetExperienceItem)
            {
                continue;
            }

            var param = new ListItemParam(new PracticeGameItemListItem.Param(item),
                                          OnSelectGameItem,
                                          OnLongTapGameItem);

            list.Add(param);
        }

        // In multi-selection mode, each row takes its selection priority from the controller, and
        // the count label is shown.
        if (_multiSelectionController != null)
        {
            foreach (var param in list)
            {
                var param2 = param.val as PracticeGameItemListItem.Param;
                param2.multiSelectionPriority = _multiSelectionController.GetPriority(param2.gameItemLargeData.id);
            }

            _selectionCount.gameObject.SetActive(true);
            UpdateSelectionCountLabel();
        }
        else
        {
            _selectionCount.gameObject.SetActive(false);
        }

        _itemListContainer.Set<PracticeGameItemListItem>(list, false);
        _itemListContainer.StartSlide();

        if (onComplete != null)
        {
            onComplete();
        }
    }

    /// <summary>
    /// Sets the sort-order and sort-type sprites from the setting, switches the filter label and
    /// button base when a filter is active, then rebuilds the list. Every tab change, setting
    /// change and scene start passes through here.
    /// </summary>
    private void UpdateSortInfo(GameItemListSettingInfo settingInfo)
    {
        var orderSpriteName = SpriteNameUtil.GetGameItemSortOrderSpriteName(settingInfo.sortOrder);
        var typeSpriteName  = SpriteNameUtil.GetGameItemSortTypeSpriteName(settingInfo.sortType);

        _sortOrderSprite.spriteName = orderSpriteName;
        _sortOrderSprite.MakePixelPerfect();

        _sortTypeSprite.spriteName = typeSpriteName;
        _sortTypeSprite.MakePixelPerfect();

        var isFiltered        = settingInfo.IsFiltered();
        var filterTextSpriteName = isFiltered ? "text_ascending2" : "footer_btn_txt_filter";
        _filterLabelSprite.spriteName = filterTextSpriteName;
        _filterLabelSprite.MakePixelPerfect();

        var filterSpriteName = isFiltered ? "btn_base_small2" : "btn_base_small";
        _filterBaseSprite.spriteName = filterSpriteName;

        SetGameItemList();
    }

    /// <summary>
    /// Stores the setting for the current tab's item type, saves it under _sortSaveKey, brings this
    /// window back up and rebuilds the list.
    /// </summary>
    private void OnChangeSortSetting(GameItemListSettingInfo settingInfo)
    {
        var itemType = TabIndexToItemType(_currentTabIndex);

        _sortSettingInfo[itemType] = settingInfo;
        GameItemListSettingInfo.SaveSetting(itemType, _sortSettingInfo[itemType], _sortSaveKey);

        popObject.PopUp();
        UpdateSortInfo(settingInfo);
    }

    private void OnCloseSortSettingWindow()
    {
        popObject.PopUp();
    }

    private void OnSelectTab(int index)
    {
        // Moving to a lower tab slides right, otherwise left; for example, going from tab 2 to tab
        // 0 slides right.
        SlideObject.slideDirection = (index < _currentTabIndex) ? SlideObject.SlideDirection.Right : SlideObject.SlideDirection.Left;

        _currentTabIndex = index;

        var itemType = TabIndexToItemType(_currentTabIndex);
        UpdateSortInfo(_sortSettingInfo[itemType]);
    }

    private void OnSelectGameItem(object obj)
    {
        Singleton<SoundManager>.Instance.PlaySE(SeId.Button);

        var param = obj as PracticeGameItemListItem.Param;
        var gameItem = param.gameItemLargeData;

        // Multi-selection mode toggles the item instead of opening a dialog; maxed items cannot be
        // selected.
        if (_multiSelectionController != null)
        {
            if (!gameItem.isMaxExperiencePoint)
            {
                var selected = _multiSelectionController.Toggle(gameItem.id);

                if (selected)
                {
                    param.multiSelectionPriority = _multiSelectionController.GetPriority(gameItem.id);
                }
                else
                {
                    // A deselect recalculates the priority of every row that had one, including
                    // the row just deselected.
                    RefreshMultiSelectionIndex();
                }

                // Re-applies each visible item's param so the shown priorities update.
                foreach (var item in _itemListContainer.items)
                {
                    item.SetUp(_itemListContainer.allItemParams[item.paramIndex]);
                }

                UpdateSelectionCountLabel();
            }
        }
        else
        {
            var equipItemDialogParam = new EquipItemDialogWindow.GameItemWindowParams(_player.fieldingPositionType,
                                                                                      _player.GetLeagueSyncAbility(),
                                                                                      gameItem,
                                                                                      _player,
                                                                                      null,
                                                                                      null,
                                                                                      true,
                                                                                      false);
            // This window is popped down while the equip dialog is open, and the dialog's close
            // button pops it back up.
            popObject.PopDown();

            // A maxed item gets only the close button, so it cannot be confirmed.
            if (gameItem.isMaxExperiencePoint)
            {
                equipItemDialogParam.closeButtonParams.onClicked = () =>
                {
                    popObject.PopUp();
                };

                Singleton<SceneManager>.Instance.AddScene<EquipItemDialogWindow>(null, equipItemDialogParam, false);
            }
            else
            {
                equipItemDialogParam.actionButtonParams = new Button.ButtonParams(
                    "btn_white_txt_decide",
                    () =>
                    {
                        // Close runs before _onConfirm, so _onClose is called before the chosen
                        // item is passed on.
                        Close();
                        _onConfirm(gameItem);
                    },
                    labelAtlas: _itemDialogAtlas,
                    buttonSpriteName: "btn_l_priority");
                equipItemDialogParam.closeButtonParams.labelAtlas = _itemDialogAtlas;
                equipItemDialogParam.closeButtonParams.onClicked = () =>
                {
                    popObject.PopUp();
                };
                equipItemDialogParam.closeButtonParams.spriteName = "btn_brown_txt_cancel";

                Singleton<SceneManager>.Instance.AddScene<EquipItemDialogWindow>(null, equipItemDialogParam, false);
            }
        }
    }

    private void OnLongTapGameItem(object obj)
    {
        // Long taps act only in multi-selection mode, where a plain tap toggles selection instead
        // of opening a dialog.
        if (_multiSelectionController == null)
        {
            return;
        }

        OpenEquipItemDialog((obj as PracticeGameItemListItem.Param).gameItemLargeData);
    }

    /// <summary>
    /// Opens the equip dialog for the item with only a close button, which pops this window back
    /// up.
    /// </summary>
    private void OpenEquipItemDialog(UserGameItemLargeData item)
    {
        popObject.PopDown();
        Singleton<SceneManager>.Instance.AddScene<EquipItemDialogWindow>(null, new EquipItemDialogWindow.GameItemWindowParams(_player.fieldingPositionType, _player.GetLeagueSyncAbility(), item, _player, new Button.ButtonParams(Button.CommonButtonSpriteName.Close, () => popObject.PopUp()), null, false, false), false);
    }

    /// <summary>
    /// Opens the filter window; its close handler pops this window back up only when the skill-name
    /// pull-down is not open.
    /// </summary>
    private void OnTapSortOrder()
    {
        popObject.PopDown();
        GameItemListSettingFilterWindow.Open(
            GetGameItemSettingWindowParam(
                () =>
                {
                    if (!GameItemListSettingFilterWindow.isOpenSkillNamePullDown)
                    {
                        OnCloseSortSettingWindow();
                    }
                }));
    }

    private void OnTapSortType()
    {
        popObject.PopDown();
        GameItemListSettingSortWindow.Open(GetGameItemSettingWindowParam());
    }

    /// <summary>
    /// Passes the current tab's unsorted items and its setting, with OnChangeSortSetting applied
    /// when the user changes it.
    /// </summary>
    private GameItemListSettingWindowBase.Param GetGameItemSettingWindowParam(GameItemListSettingWindowBase.Param.OnCloseDelegate onCloseDelegate)
    {
        return new GameItemListSettingWindowBase.Param(
            _userGameItems[_currentTabIndex],
            _sortSettingInfo[TabIndexToItemType(_currentTabIndex)],
            OnChangeSortSetting,
            SpriteNameUtil.ColorType.Default,
            onCloseDelegate);
    }

    private GameItemListSettingWindowBase.Param GetGameItemSettingWindowParam()
    {
        return GetGameItemSettingWindowParam(OnCloseSortSettingWindow);
    }

    /// <summary>
    /// Multi-selection mode asks for confirmation before clearing all selections; single mode
    /// closes and confirms null, meaning no item.
    /// </summary>
    private void OnTapUnselected()
    {
        if (_multiSelectionController != null)
        {
            popObject.PopDown();

            var cancelled = false;

            // No marks the dialog as cancelled so its close callback pops this window back up; Yes
            // clears the selections and closes the window, so it is not popped up.
            DialogWindow.Open(Localization.instance.Get("confirm"), Localization.instance.Get("multi_selection_confirm_deselect_all"),
                new Button.ButtonParams(Button.CommonButtonSpriteName.No, () => cancelled = true, SeId.Cancel),
                new Button.ButtonParams(Button.CommonButtonSpriteName.Yes,
                    () =>
                    {
                        _multiSelectionController.selections.Clear();
                        Close();
                    },
                    SeId.OK),
                () =>
                {
                    if (cancelled)
                    {
                        popObject.PopUp();
                    }
                });
        }
        else
        {
            Close();
            _onConfirm(null);
        }
    }

    /// <summary>
    /// Calls the caller's close callback after the base close, if one was given.
    /// </summary>
    public override void Close()
    {
        base.Close();

        if (_onClose != null)
        {
            _onClose();
        }
    }

    private void RefreshMultiSelectionIndex()
    {
        foreach (var item in _itemListContainer.allItemParams)
        {
            var param = item.val as PracticeGameItemListItem.Param;

            if (param.multiSelectionPriority != null)
            {
                param.multiSelectionPriority = _multiSelectionController.GetPriority(param.gameItemLargeData.id);
            }
        }
    }

    private void UpdateSelectionCountLabel()
    {
        // Shows the selected count over the controller's maximum; for example, three selections
        // give "3/" followed by MaxCount.
        _selectionCount.text = string.Format("{0}/{1}", _multiSelectionController.selections.Count, PracticeGameItemMultiSelectionController.MaxCount);
    }
}
