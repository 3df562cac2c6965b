/*
 * Base for tabbed shop scenes where the player's own items are sold, either one at a time or in a
 * bulk mode of up to 20 picks. Tabs and sorting rebuild the list from MyUserData's sellable items
 * of the mapped type. In bulk mode, taps add or remove items in _selectedItems and update the
 * running _totalCoin, while a counter and a total display follow these changes. Selections survive
 * tab and sort changes because _selectedItems is passed into each list rebuild. Reaching 20 picks,
 * or tapping sell, opens the bulk confirmation. The sale completion event clears the selection and
 * reloads the list. Two tweens switch between the mode button and the bulk sale group.
 */
using System.Collections.Generic;
using UnityEngine;
using static Obtero.Const;
using Obtero.Models.Data;

/// <summary>
/// 販売できるタブアイテムを持つショップシーンの基底.
/// 武器、装飾品、エフェクト販売などで使用する.
/// </summary>
public class ShopTabSellItemSceneBase : ShopSellSceneBase
{
    #region エディタ追加要素
    [SerializeField]
    protected ShopItemList _itemList;
    
    [SerializeField]
    protected TabController _tabController;

    [SerializeField]
    protected bool _sortableList;

    [SerializeField]
    SortMenuButton _sortButton;

    [SerializeField]
    NumberImage _sellCount;

    [SerializeField]
    NumberImage _totalCoinValue;

    [SerializeField]
    GameObject _multiSellGroup;

    [SerializeField]
    GameObject _sellModeChangeButton;
    #endregion エディタ追加要素

    #region ローカル変数
    /// <summary>
    /// In single mode the mode button sits at this offset and the bulk group sits at zero, and
    /// ChangeSellMode swaps the two.
    /// </summary>
    private readonly Vector3 _showMultiSellObjectPosition = new Vector3(0f, 230f, 0f);

    private readonly Vector3 _hideMultiSellObjectPosition = Vector3.zero;

    private readonly float _changeSellModeDuration = 0.4f;

    protected SortUtil.SortInfo _baseSort = new SortUtil.SortInfo(SortType.Name, SortOrder.Ascending);

    protected SortUtil.SortInfo _defaultSort = new SortUtil.SortInfo(SortType.GetDate, SortOrder.Ascending);

    protected SortUtil.SortInfo _currentSort;

    protected bool _isMultiSellMode;

    /// <summary>
    /// The selection holds at most 20 items, the same limit written as a literal in the counter
    /// text, the add check and the cancel handler.
    /// </summary>
    protected List<UserItemBase> _selectedItems = new List<UserItemBase>(20);

    /// <summary>
    /// This sum is kept in step with _selectedItems: it is added to on each pick, subtracted from
    /// on each removal, and reset to 0 whenever the list is cleared.
    /// </summary>
    protected int _totalCoin;

    protected int _curTabIndex;
    #endregion ローカル変数

    #region オーバーライドする定数
    /// <summary>
    /// ソートタイプ.
    /// </summary>
    protected virtual SortType[] sortTypes
    {
        get { return null; }
    }
    #endregion オーバーライドする定数

    #region 初期化
    /// <summary>
    /// 初期化（シーン生成時に1度だけ呼ばれる処理）.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        _currentSort = _defaultSort.Clone();

        // The sort button, the count and total displays, the mode button and the group are each
        // null-checked here, since a scene may leave them out.
        if (_sortButton != null)
        {
            _sortButton.SetSprite(_currentSort, false);
            // The scene file wired the sort button to OnTapSort.
            UIButtonMessage m = _sortButton.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapSort";
        }

        _isMultiSellMode = false;
        _selectedItems.Clear();
        _totalCoin = 0;

        if (_sellModeChangeButton != null)
        {
            _sellModeChangeButton.transform.localPosition = _showMultiSellObjectPosition;
        }

        if (_multiSellGroup != null)
        {
            _multiSellGroup.transform.localPosition = _hideMultiSellObjectPosition;
        }
        // Starts the counter at "0/20" and the total at 0.
        UpdateMultiSellGroup();
        // as the scene file wired: the sell mode button, and the bulk sale group's stop and sell buttons
        WireTaps(new GameObject[] { _sellModeChangeButton }, new string[] { "OnTapSellModeChangeButton" });
        WireTaps("OnTapStopMultiSellModeButton", "OnTapMultiSellButton");
    }

    public override void InitAsync(System.Action onComplete)
    {
        _tabController.ChangeTabView(0, isSet: true);
        _itemList.onSelectSellItem += OnSelectSellItem;
        _itemList.onLongSelectSellItem += OnLongSelectSellItem;
        // The completion event and both list events are removed in Format, so adding or removing
        // one without its pair leaves a stale handler.
        AddCompleteEvent(OnCompleteSellItem);
        base.InitAsync(onComplete);
    }

    public override void Init()
    {
        base.Init();
        if (_sortButton != null)
        {
            _sortButton.gameObject.SetActive(sortTypes != null && sortTypes.Length > 0);
        }
        _curTabIndex = 0;
    }


    public override void Format()
    {
        _itemList.onSelectSellItem -= OnSelectSellItem;
        _itemList.onLongSelectSellItem -= OnLongSelectSellItem;
        RemoveCompleteEvent(OnCompleteSellItem);
        base.Format();
    }
    #endregion 初期化

    #region リスト機能（共通）
    public override void StartScene()
    {
        base.StartScene();

        // 設定等で、このシーンに来たときはアイテムリストの動きをリアルの逆向きにする
        SlideObject.slideDirection = SlideObject.SlideDirection.Left;

        if (_sortableList)
        {
            RefreshSellList(
                TabIndexToItemType(0),
                _currentSort,
                _baseSort);
        }
        else
        {
            RefreshSellList(TabIndexToItemType(0));
        }
    }

    /// <summary>
    /// 売却アイテムを選択したときに呼ばれる.
    /// </summary>
    /// <param name="userItem">User item.</param>
    protected virtual void OnSelectSellItem(UserItemBase userItem)
    {
        if (!_isMultiSellMode)
        {
            ShowShopSellItemInfomation(userItem);
        }
        else
        {
            // Items that are equipped or registered in an equipment set are refused with a dialog
            // before any selection change.
            if (userItem.isEquipped
                || userItem.isRegisteredEquipmentSet)
            {
                // 装備中で売却不可
                DialogWindow.Open(Localization.instance.Get("shop_multi_sell_start"),
                                  Localization.instance.Get("shop_multi_sell_equiped_item_sell_message"),
                                  DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Ok, SpriteNameUtil.ColorType.Blue));
                return;
            }

            // Only large game item data has a lock flag here, so other item kinds pass this check.
            UserGameItemLargeData largeGameItem = (userItem as UserGameItemLargeData);
            if (largeGameItem != null
                && largeGameItem.isLocked)
            {
                // 施錠されていて売却不可
                DialogWindow.Open(Localization.instance.Get("shop_multi_sell_start"),
                                  Localization.instance.Get("shop_multi_sell_locked_item_sell_message"),
                                  DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Ok, SpriteNameUtil.ColorType.Blue));
                return;
            }
            
            if (userItem.GetSaleCoin() <= 0)
            {
                // 値段0で売却不可
                DialogWindow.Open(Localization.instance.Get("shop_multi_sell_start"),
                                  Localization.instance.Get("shop_multi_sell_price_zero_sell_message"),
                                  DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Ok, SpriteNameUtil.ColorType.Blue));
                return;
            }

            ShopItemListItem listItem = _itemList.GetListItem(userItem);
            if (listItem != null
                && userItem.canSell)
            {
                // A tap adds the item when it is unmarked and fewer than 20 are picked; otherwise
                // the tap is treated as a removal.
                if (!listItem.isSelectedMultiSellItem
                    && _selectedItems.Count < 20)
                {
                    _selectedItems.Add(userItem);
                    _totalCoin += userItem.GetSaleCoin();
                    listItem.isSelectedMultiSellItem = true;
                    // The 20th pick opens the confirmation right away: with 19 picked, tapping one
                    // more makes 20/20 and the dialog opens.
                    if (_selectedItems.Count >= 20)
                    {
                        ShowShopMultiSellItemInfomation(_selectedItems, OnTapMultiSellCancel);
                    }
                }
                else
                {
                    _selectedItems.Remove(userItem);
                    _totalCoin -= userItem.GetSaleCoin();
                    listItem.isSelectedMultiSellItem = false;
                }
                if (_sellCount != null)
                {
                    // The counter reads as picked over limit, for example "3/20".
                    _sellCount.SetNumberFormat(string.Format("{0}/{1}", _selectedItems.Count, 20));
                }
                if (_totalCoinValue != null)
                {
                    _totalCoinValue.SetNumber(_totalCoin);
                }
            }
        }
    }

    /// <summary>
    /// 売却アイテムを長押ししたときに呼ばれる.
    /// </summary>
    /// <param name="userItem">User item.</param>
    protected virtual void OnLongSelectSellItem(UserItemBase userItem)
    {
        if (_isMultiSellMode)
        {
            ShopItemListItem listItem = _itemList.GetListItem(userItem);
            if (listItem != null)
            {
                // The long press shows the item's details with its current mark. Confirming there
                // sends the item back through OnSelectSellItem, which toggles the item, and the
                // amount argument is ignored.
                ShopSellProcess.Instanse.ShowShopSellItemInfomation(userItem, (item, amount) => OnSelectSellItem(item), listItem.isSelectedMultiSellItem, false);
            }
        }
    }

    protected virtual void OnSelectTab(int tabIndex)
    {
        // 設定等で、このシーンに来たときはアイテムリストの動きをリアルの逆向きにする
        SlideObject.slideDirection = (tabIndex < _curTabIndex)
                            ? SlideObject.SlideDirection.Right
                            : SlideObject.SlideDirection.Left;

        if (_sortableList)
        {
            // Passing the selection lets the new tab's list show items that were already picked on
            // other tabs.
            RefreshSellList(
                TabIndexToItemType(tabIndex),
                _currentSort,
                _baseSort,
                _selectedItems);
        }
        else
        {
            RefreshSellList(TabIndexToItemType(tabIndex), _selectedItems);
        }
        
        _curTabIndex = tabIndex;
    }

    protected void OnTapBack()
    {
        // Returning to the shop top opens it in its sell state; a scene reached from elsewhere
        // simply goes back.
        if (SceneManager.Instance.previousMainScene == typeof(ShopTopScene))
        {
            // 「売却」状態で抜けるよう指定する
            SceneManager.Instance.BackScene(sceneParam: ShopTopScene.State.Sell);
        }
        else
        {
            SceneManager.Instance.BackScene();
        }
    }

    public override void OnAndroidBackButton()
    {
        OnTapBack();
    }
    #endregion リスト機能（共通）

    #region リスト機能（個別）
    /// <summary>
    /// タブのインデックスから、アイテムの種類へ変換する.
    /// </summary>
    /// <returns>The index to item type.</returns>
    /// <param name="index">Index.</param>
    protected virtual ItemBase.ItemType TabIndexToItemType(int index)
    {
        return ItemBase.ItemType.Bat;
    }

    private void OnTapSort()
    {
        SceneManager.Instance.AddScene<SortMenuWindow>(sceneParam: new SortMenuWindow.Param(sortTypes, OnSelectSort, SpriteNameUtil.ColorType.Blue));
    }

    protected void OnSelectSort(SortUtil.SortInfo sortInfo)
    {
        _currentSort.Set(sortInfo);
        if (_sortButton != null)
        {
            _sortButton.SetSprite(_currentSort, false);
        }
        // Re-sorting keeps the current selection marks.
        RefreshSellList(
            TabIndexToItemType(_tabController.CurrentTab),
            _currentSort,
            _baseSort,
            _selectedItems);
    }
    #endregion リスト機能（個別）

    #region 複数売却機能
    /// <summary>
    /// Runs after a sale completes: it refreshes the money displays, empties the selection, and
    /// reloads the current tab with no selection.
    /// </summary>
    protected virtual void OnCompleteSellItem()
    {
        UpdateGoldDisplay();
        UpdateCoinDisplay();
        _selectedItems.Clear();
        _totalCoin = 0;
        // The group display is refreshed only in bulk mode, and the scene stays in bulk mode after
        // the sale.
        if (_isMultiSellMode)
        {
            UpdateMultiSellGroup();
        }

        if (_sortableList)
        {
            RefreshSellList(
                TabIndexToItemType(_tabController.CurrentTab),
                _currentSort,
                _baseSort);
        }
        else
        {
            RefreshSellList(TabIndexToItemType(_tabController.CurrentTab));
        }
    }

    private void OnTapSellModeChangeButton()
    {
        _isMultiSellMode = true;
        ChangeSellMode(_isMultiSellMode);
    }

    private void OnTapStopMultiSellModeButton()
    {
        _isMultiSellMode = false;
        ChangeSellMode(_isMultiSellMode);
        // Only items with a row in the current list get unmarked, because GetListItem may return
        // null for items on other tabs.
        for (int i = 0; i < _selectedItems.Count; i++)
        {
            ShopItemListItem listItem = _itemList.GetListItem(_selectedItems[i]);
            if (listItem != null)
            {
                listItem.isSelectedMultiSellItem = false;
            }
        }
        _selectedItems.Clear();
        _totalCoin = 0;
        UpdateMultiSellGroup();
    }

    private void ChangeSellMode(bool isMultiSellMode)
    {
        // A clear shield blocks input while the panels move. It is removed by the group tween's
        // OnComplete, which works because both tweens use the same duration.
        ShieldManager.Instance.DisplayClearShield();
        Holoville.HOTween.HOTween.To(
            _sellModeChangeButton.transform,
            _changeSellModeDuration,
            new Holoville.HOTween.TweenParms()
                .Prop("localPosition", isMultiSellMode ? _hideMultiSellObjectPosition : _showMultiSellObjectPosition)
                .Ease(Holoville.HOTween.EaseType.EaseInOutExpo));
        Holoville.HOTween.HOTween.To(
            _multiSellGroup.transform,
            _changeSellModeDuration,
            new Holoville.HOTween.TweenParms()
                .Prop("localPosition", isMultiSellMode ? _showMultiSellObjectPosition : _hideMultiSellObjectPosition)
                .Ease(Holoville.HOTween.EaseType.EaseInOutExpo)
                .OnComplete(() => ShieldManager.Instance.HideClearShield(null)));
    }

    private void OnTapMultiSellButton()
    {
        // Tapping sell does nothing outside bulk mode or when nothing is picked.
        if (_isMultiSellMode
            && _selectedItems.Count > 0)
        {
            ShowShopMultiSellItemInfomation(_selectedItems, OnTapMultiSellCancel);
        }
    }

    private void OnTapMultiSellCancel()
    {
        // Cancelling the confirmation at 20 picks drops the last one added, at index 19, and goes
        // back to 19/20, so the next pick reopens the dialog. For example, a total of 1000 whose
        // 20th item sells for 40 becomes 960. Below 20 picks, cancelling changes nothing.
        if (_selectedItems.Count >= 20)
        {
            ShopItemListItem listItem = _itemList.GetListItem(_selectedItems[19]);
            if (listItem != null)
            {
                listItem.isSelectedMultiSellItem = false;
            }
            _totalCoin -= _selectedItems[19].GetSaleCoin();
            _selectedItems.RemoveAt(19);
            UpdateMultiSellGroup();
        }
    }

    private void UpdateMultiSellGroup()
    {
        if (_sellCount != null)
        {
            _sellCount.SetNumberFormat(string.Format("{0}/{1}", _selectedItems.Count, 20));
        }
        if (_totalCoinValue != null)
        {
            _totalCoinValue.SetNumber(_totalCoin);
        }
    }
    #endregion 複数売却機能

    #region ショップ機能（共通）
    /// <summary>
    /// 売却をするためにリストを生成する.
    /// </summary>
    /// <param name="itemType">Item type.</param>
    public virtual void RefreshSellList(ItemBase.ItemType itemType, SortUtil.SortInfo currentSort, SortUtil.SortInfo defaultSort, List<UserItemBase> selectedItems = null)
    {
        // Both overloads fetch the sellable items of the given type and pass them to the list;
        // they differ only in whether sort info is given.
        var userItems = MyUserData.Instance.GetCanSellUserItemByType(itemType);
        _itemList.RefreshSellList(userItems, currentSort, defaultSort, selectedItems);
    }

    /// <summary>
    /// 売却をするためにリストを生成する.
    /// </summary>
    /// <param name="itemType">Item type.</param>
    public virtual void RefreshSellList(ItemBase.ItemType itemType, List<UserItemBase> selectedItems = null)
    {
        var userItems = MyUserData.Instance.GetCanSellUserItemByType(itemType);
        _itemList.RefreshSellList(userItems, selectedItems);
    }
    #endregion ショップ機能（共通）
}
