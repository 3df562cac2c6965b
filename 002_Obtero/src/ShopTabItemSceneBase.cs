/*
 * Base for tabbed shop scenes where items are bought. An ItemList shows the items for the type
 * mapped from the current tab, using an optional sort chosen through a sort menu. Subclasses
 * supply the tab-to-type mapping and the sort types they offer. Choosing a tab hides the list, and
 * once the tab change finishes a coroutine rebuilds the list and slides it toward the new tab.
 * Selecting an item opens its information, and the InitAsync subscription is removed again in
 * Format.
 */
using System.Collections;
using System;
using UnityEngine;
using static Obtero.Const;
using Obtero.Models.Data;

/// <summary>
/// 購入できるタブアイテムを持つショップシーンの基底.
/// 武器、エフェクト販売などで使用する.
/// </summary>
public abstract class ShopTabItemSceneBase : ShopBuyingSceneBase
{
    #region エディタ設定
    [SerializeField]
    protected ShopItemList _itemList;

    [SerializeField]
    protected TabController _tabController;

    [SerializeField]
    protected bool _sortableList;

    [SerializeField]
    SortMenuButton _sortButton;
    #endregion エディタ設定

    #region オーバーライドする定数
    /// <summary>
    /// ソートタイプ.
    /// </summary>
    protected virtual SortType[] sortTypes
    {
        // Null here means no sort menu: Init hides the sort button unless a subclass returns at
        // least one type.
        get { return null; }
    }
    #endregion オーバーライドする定数

    #region ローカル変数宣言
    /// <summary>
    /// The base sort is always passed along with the current sort, and both start as Kind
    /// ascending.
    /// </summary>
    private readonly SortUtil.SortInfo _baseSort = new SortUtil.SortInfo(SortType.Kind, SortOrder.Ascending);

    private readonly SortUtil.SortInfo _defaultSort = new SortUtil.SortInfo(SortType.Kind, SortOrder.Ascending);

    private SortUtil.SortInfo _currentSort;

    private int _curTabIndex;
    #endregion ローカル変数宣言

    /// <summary>
    /// 初期化（シーン生成時に1度だけ呼ばれる処理）.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // The current sort starts as a clone of the default, and OnSelectSort later changes it in
        // place through Set.
        _currentSort = _defaultSort.Clone();
        _sortButton.SetSprite(_currentSort, false);
        // The scene file wired the sort button to OnTapSort.
        UIButtonMessage m = _sortButton.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapSort";
    }

    #region MonoBehaviour
    public override void InitAsync(Action onComplete)
    {
        _tabController.ChangeTabView(0, true);
        // This is paired with the unsubscribe in Format; if either is removed, the handler leaks
        // or runs twice.
        _itemList.onSelectItem += onSelectItem;
        base.InitAsync(onComplete);
    }

    public override void Init()
    {
        base.Init();
        _sortButton.gameObject.SetActive(sortTypes != null && sortTypes.Length > 0);
        _curTabIndex = 0;
    }

    public override void StartScene()
    {
        base.StartScene();

        // 設定等で、このシーンに来たときはアイテムリストの動きをリアルの逆向きにする
        SlideObject.slideDirection = SlideObject.SlideDirection.Left;

        if (_sortableList)
        {
            // The first list always shows tab 0, which matches the ChangeTabView(0) call in
            // InitAsync and the reset of _curTabIndex in Init.
            _itemList.RefreshList(TabIndexToItemType(0), _currentSort, _baseSort);
        }
        else
        {
            _itemList.RefreshList(TabIndexToItemType(0));
        }
    }

    public override void Format()
    {
        _itemList.onSelectItem -= onSelectItem;
        base.Format();
    }
    #endregion MonoBehavior

    /// <summary>
    /// アイテムを選択したときに呼ばれる.
    /// </summary>
    /// <param name="selectItem">Select item.</param>
    protected virtual void onSelectItem(ShopItemDataEntity selectItem)
    {
        ShowShopItemInformation(selectItem);
    }

    protected virtual void OnSelectTab(int tabIndex)
    {
        _itemList.HideList();
    }

    protected virtual void OnSelectTabComplete(int tabIndex)
    {
        StartCoroutine(CoRefreshList(tabIndex));
    }

    /// <summary>
    /// リスト更新コルーチン.
    /// </summary>
    /// <returns>The refresh list.</returns>
    /// <param name="tabIndex">Tab index.</param>
    protected IEnumerator CoRefreshList(int tabIndex)
    {
        // The short wait comes before the list is rebuilt, after the tab change has finished.
        yield return new WaitForSeconds(0.1f);

        // 設定等で、このシーンに来たときはアイテムリストの動きをリアルの逆向きにする
        SlideObject.slideDirection = (tabIndex < _curTabIndex)
            ? SlideObject.SlideDirection.Right
            : SlideObject.SlideDirection.Left;

        if (_sortableList)
        {
            _itemList.RefreshList(
                TabIndexToItemType(tabIndex),
                _currentSort,
                _baseSort);
        }
        else
        {
            _itemList.RefreshList(TabIndexToItemType(tabIndex));
        }
        
        // The index is updated only after the refresh, so the comparison above always sees the
        // previous tab.
        _curTabIndex = tabIndex;
    }

    /// <summary>
    /// タブのインデックスから、アイテムの種類へ変換する.
    /// </summary>
    /// <returns>The index to item type.</returns>
    /// <param name="index">Index.</param>
    protected virtual ItemBase.ItemType TabIndexToItemType(int index)
    {
        // The default maps every index to Bat; subclasses with several tabs override this.
        return ItemBase.ItemType.Bat;
    }

    private void OnTapSort()
    {
        SceneManager.Instance.AddScene<SortMenuWindow>(sceneParam: new SortMenuWindow.Param(sortTypes, OnSelectSort, SpriteNameUtil.ColorType.Blue));
    }

    protected virtual void OnSelectSort(SortUtil.SortInfo sortInfo)
    {
        _currentSort.Set(sortInfo);
        _sortButton.SetSprite(_currentSort, false);
        // The list is rebuilt for the tab the controller reports, using both the new sort and the
        // base sort.
        _itemList.RefreshList(TabIndexToItemType(_tabController.CurrentTab), _currentSort, _baseSort);
    }

    // 仮タイトル
    public override string GetHeader()
    {
        return string.Empty;
    }
}
