/*
 * Sells bat, glove and spike items. Each tab keeps its own list setting, loaded in Awake under the
 * shopSell key and saved again whenever a setting is picked. RefreshSellList takes the user's game
 * items for the current tab, drops default items, applies that setting and hands the result to the
 * item list, choosing a message for an empty result. In multi-sell mode, Update copies the scale
 * of _targetScale onto the select effect of every visible selected item each frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero;
using static Obtero.Const;
using Obtero.Assets;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Logic;
using SmoothMoves;


public class ShopSellGameItemScene : ShopTabSellItemSceneBase
{
    [SerializeField]
    private GameItemListSettingFooter _sortFooter;
    [SerializeField]
    private TweenScale _targetScale;
    [SerializeField]
    private UILabel _noItemLabel;
    [SerializeField]
    private ItemAmountDisplay _gameItemAmount;
    
    /// <summary>
    /// One setting per item type, replaced in Awake by the saved settings; the lookups below expect
    /// an entry for the current tab's type.
    /// </summary>
    private Dictionary<ItemBase.ItemType, GameItemListSettingInfo> _currentGameItemSorts = new Dictionary<ItemBase.ItemType, GameItemListSettingInfo>();

    // ソートの保存用。ストレージに保存する鍵の値。
    private static string _sortSaveKey = "shopSell";
    
    /// <summary>
    /// Re-read from the tab controller on every access.
    /// </summary>
    private ItemBase.ItemType _currentTabItemType
    {
        get
        {
            return TabIndexToItemType(_tabController.CurrentTab);
        }
    }
    
    /// <summary>
    /// Stores the new setting for the current tab, saves it and rebuilds the list while keeping the
    /// current selection.
    /// </summary>
    protected void OnSelectSort(GameItemListSettingInfo sortInfo)
    {
        _currentGameItemSorts[_currentTabItemType] = sortInfo;
        GameItemListSettingInfo.SaveSetting(_currentTabItemType, _currentGameItemSorts[_currentTabItemType], _sortSaveKey);
        RefreshSellList(_currentTabItemType, _selectedItems);
    }
    
    private List<UserGameItemLargeData> GetUserGameItems()
    {
        var items = MyUserData.Instance.userGameItems;
        return items.FindAll((ugi) =>
        {
            // Keeps only items of the current tab's type that are not default items.
            return ugi.gameItem.type == _currentTabItemType
                && !ugi.isDefaultItem;
        });
    }
        

    public override void RefreshSellList(ItemBase.ItemType itemType, List<UserItemBase> selectedItems = null)
    {
        // The list is built from the current tab and its stored setting.
        var sort = _currentGameItemSorts[_currentTabItemType];
        
        var ownItems = GetUserGameItems();
        
        var userGameItems = sort.GetList(ownItems);
        
        List<UserItemBase> userItems = new List<UserItemBase>();
        foreach (var ugi in userGameItems) {
            // Items that do not cast to UserItemBase are skipped.
            UserItemBase i = ugi as UserItemBase;
            if (i != null) {
                userItems.Add(i);
            }
        }
        
        // アイテムが無い場合はわかりやすい理由を出す
        if (userItems.Count == 0)
        {
            // The filter message shows only when the tab has items but the setting hides them all:
            // three owned bats all filtered out gives filter_no_game_item, while no owned bats
            // gives shop_sell_no_game_item.
            if (ownItems.Count > 0 && sort.IsFiltered())
            {
                _noItemLabel.text = Localization.instance.Get("filter_no_game_item");
            }
            else
            {
                _noItemLabel.text = Localization.instance.Get("shop_sell_no_game_item");
            }
        }
        
        _itemList.RefreshSellList(userItems, selectedItems);
		_gameItemAmount.UpdateDisplay();
    }

    protected override ItemBase.ItemType TabIndexToItemType(int index)
    {
        switch (index) {
            case 0:
                return ItemBase.ItemType.Bat;
            case 1:
                return ItemBase.ItemType.Glove;
            case 2:
                return ItemBase.ItemType.Spike;
        }
        // Any index outside 0 to 2 falls back to Bat.
        return ItemBase.ItemType.Bat;
    }
    
    public override void Awake()
    {
        base.Awake();
        // Loaded after base.Awake using the main player's fielding position type; the footer then
        // gets the current tab's setting, the back, select and item source callbacks.
        _currentGameItemSorts = GameItemListSettingInfo.LoadSettingDict(_sortSaveKey, MyUserData.Instance.mainPlayer.fieldingPositionType);
        _sortFooter.SetUp(_currentGameItemSorts[_currentTabItemType], SpriteNameUtil.ColorType.Blue, OnTapBack, OnSelectSort, GetUserGameItems);
		_gameItemAmount.Setup(ProductType.GameItem,true);
    }
    
    protected override void OnSelectTab(int tabIndex)
    {
        // The footer takes the setting for whatever tab the controller reports before
        // base.OnSelectTab runs.
        _sortFooter.UpdateSettingInfo(_currentGameItemSorts[_currentTabItemType]);
        base.OnSelectTab(tabIndex);
    }
    
    public override BgmId bgmId
    {
        get { return BgmId.Shop; }
    }
    
    public override string GetHeader()
    {
        return Localization.instance.Get("header_shop_sell_game_item");
    }
    
    private void Update()
    {
        // Nothing to do outside multi-sell mode.
        if (!_isMultiSellMode)
            return;
        
        foreach (ListItemBase item in _itemList.items) {
            ShopItemListItem sii = (ShopItemListItem)item;
            // エラー回避
            if (sii != null 
            && sii.gameObject.activeSelf
            && sii.isSelectedMultiSellItem)
            {
				// Copies the tweened scale every frame, so all selected effects follow the same
				// animation.
				sii.selectEffect.transform.localScale = _targetScale.transform.localScale;
            }
        }
    }
}
