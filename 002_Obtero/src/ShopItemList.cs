/*
 * Scrolling list of shop items or of user items offered for sale, built from master shop data or
 * from a supplied user item list, optionally sorted first. RefreshList and RefreshSellList both go
 * through RefreshListInner. When the object is inactive it builds every item at once; when active
 * it starts CoRefreshList, which creates items over several frames and slides in the first group.
 * Taps are routed through OnSelectHook and OnLongSelectHook to the shop events when they have
 * subscribers, and otherwise to the sell events. SetSelectedState marks the panels of the items in
 * _selectedItems as selected for multi-sell, and runs again from CheckPosition as more items are
 * added.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Common;


public class ShopItemList : AutoLoadListContainer 
{
    public delegate void OnSelectItem(ShopItemDataEntity shpoItem);
    public event OnSelectItem onSelectItem;

    public event OnSelectItem onLongSelectItem;


	public delegate void OnSelectSellItem(UserItemBase userItem);
	public event OnSelectSellItem onSelectSellItem;

	public event OnSelectSellItem onLongSelectSellItem;

    public const int DUMMY_ITEM_NUM = 4;

    /// <summary>
    /// Size of the first group that slides in; with 16, the slide starts once the item at index 15
    /// has been created.
    /// </summary>
    public int _slideItemCount = 16;

	public override void Awake()
	{
		base.Awake();
		// The scene files gave the list its item prefab.
		SetListItemPrefab(Resources.Load<ShopItemListItem>("ShopItemListItem"));
	}

	public void HideList()
	{
		this.table.gameObject.SetActive (false);
	}

    /// <summary>
    /// Kept so that a new refresh can stop a build that is still running.
    /// </summary>
    private IEnumerator _refreshListCoroutine;

    /// <summary>
    /// Holds the caller's list of items to show as selected; the reference is stored as given.
    /// </summary>
    private List<UserItemBase> _selectedItems;

    /// <summary>
    /// アイテムリストを更新する
    /// </summary>
    /// <param name="cardType"></param>
    public void RefreshList(ItemBase.ItemType cardType, SortUtil.SortInfo currentSort, SortUtil.SortInfo defaultSort)
    {
        //表示立てだけ作ってくる。
        List<ShopItemDataEntity> listPnlData = MasterDataManager.GetAllShopItems(cardType);

        //標準の並び替え順を取得して、それをデフォルトとして設定する
        SortUtil.ExecuteShopSort<ShopItemDataEntity>(listPnlData, currentSort, defaultSort);

        RefreshListInner(listPnlData.ToArray());
    }

	/// <summary>
	/// リスト再表示（デフォルト順）
	/// カード製造用（ショップ側）
	/// </summary>
	public void RefreshList(ItemBase.ItemType cardType)
	{        

        // This overload keeps the master data order, with no sorting.
        RefreshListInner(MasterDataManager.GetAllShopItems(cardType).ToArray());
    }

    private void RefreshListInner(object[] datas, List<UserItemBase> selectedItems = null)
    {
        // A running build is stopped first so that two coroutines never add items to the same
        // list.
        if (_refreshListCoroutine != null)
        {
            StopCoroutine(_refreshListCoroutine);
            _refreshListCoroutine = null;
        }

        // Coroutines cannot start on an inactive GameObject, so in that case every item is built
        // synchronously.
        if (gameObject.activeInHierarchy)
        {
            this.table.gameObject.SetActive(false);
            Clear();
            this.table.gameObject.SetActive(true);

            _refreshListCoroutine = CoRefreshList(datas, selectedItems);
            StartCoroutine(_refreshListCoroutine);
        }
        else
        {
            this.table.gameObject.SetActive(false);
            Clear();
            this.table.gameObject.SetActive(true);

            // Every item is created here in one pass, while the active path stops at
            // _oneTimeItems.
            foreach (var data in datas)
            {
                CreateListItem<ShopItemListItem>(true).SetUp(data, OnSelectHook, OnLongSelectHook);
            }

            _selectedItems = selectedItems;
            SetSelectedState();

            StartSlide(12);
        }

    }

    // 遅延表示用のコルーチン
    private IEnumerator CoRefreshList(object[] datas, List<UserItemBase> selectedItems = null)
    {
        yield return null;

        int slideItemNum = _slideItemCount;
        bool inSlide = false;

        //ミルフィーユ表示の修正のためにクリアを呼ぶ
        Clear();
        // The empty-state object is shown only when datas is an empty array.
        if (datas != null && noItemRoot != null)
        {
			noItemRoot.SetActive(datas.Length <= 0);
        }
        yield return null;

        if (datas != null)
        {
            //table.Reposition()を呼ばないとウインドウの位置が調整されずリストの最初の位置が決まらない。
            transform.localPosition += Vector3.right * 1000f;

            for (int i = 0; i < datas.Length; i++)
            {
                ListItemParam param = new ListItemParam(datas[i], OnSelectHook, OnLongSelectHook);
                // Every entry gets a param in _allItemParams, even the ones not yet created as
                // panels.
                _allItemParams.Add(param);
            }

            _prePanelY = panel.transform.localPosition.y;
            int slideIndex = slideItemNum - 1;
            // At most _oneTimeItems panels are created in this pass.
            for (int i = 0; i < datas.Length && i < _oneTimeItems; i++)
            {
                _currentIndex = i;
                ShopItemListItem item = CreateListItem<ShopItemListItem>(false);
                item.SetUp(datas[i], OnSelectHook, OnLongSelectHook);
                if (i == 0)
                {
                    _itemSize = item.bounds.size;
                }
                if (item.gameObject.activeSelf)
                {
                    item.InitOriginalPosition();
                }

                // Items created after the slide has started are moved to local x 1000.
                if (inSlide)
                {
                    item.transform.LocalX(1000f);
                }
                else if (i >= slideIndex)
                {
                    //ウインドウはファブから出るのにちょっとかかる可能性が会あるので、ウェイトを入れておく。フレームのバグに続けて負荷が重なるとあまりにも長くフレームが止まってしまう。
                    yield return new WaitForEndOfFrame();
                    //一度reportionしておかないと処理中画面が見えてしまう
                    Reposition(false, true);

                    //ここまでで処理中画面を消した場合の位置調整。改めてReportionしてから落ち着かせるためにウェイトもおく。
                    transform.localPosition -= Vector3.right * 1000f;
                    // This branch runs only once, because inSlide is set right after it; later
                    // items take the branch above, and the block after the loop does not undo the
                    // 1000 shift a second time.
                    StartSlide(slideItemNum);
                    inSlide = true;
                    // The coroutine waits here until the first slideItemNum items stop tweening,
                    // and only then creates more.
                    while (!CheckCompletedSlide(slideItemNum))
                    {
                        yield return 0;
                    }
                }
            }
        }

        // A list shorter than slideItemNum never reached the slide inside the loop, so the shift
        // is undone and the slide starts here.
        if (!inSlide)
        {
            transform.localPosition -= Vector3.right * 1000f;
            StartSlide(slideItemNum);
        }

        _selectedItems = selectedItems;
        SetSelectedState();

        while (!CheckCompletedSlide(slideItemNum))
        {
            yield return 0;
        }

        yield return null;

        // The final Reposition waits until the slide has finished and one more frame has passed.
        Reposition(true, false, slideItemNum);
    }

    public override void CheckPosition()
    {
        // SetSelectedState runs after new items are added, so the new panels also get the selected
        // mark.
        CheckNeedAddItem<ShopItemListItem>();

        SetSelectedState();
    }


    private bool CheckCompletedSlide(int slideItemNum)
    {
        int count = 0;
        // Only the first slideItemNum items are checked. The result is true when there are no
        // items, or once none of those items is tweening. Example: with 16 and only 10 items, all
        // 10 are checked.
        foreach (var listItem in listItems)
        {
            if (listItem.isTweening)
            {
                return false;
            }
            count++;
            if (count >= slideItemNum)
            {
                break;
            }
        }
        return true;
    }
    
    #region 売却中専用処理
    /// <summary>
    /// 売却中アイテムリスト更新
    /// </summary>
    /// <param name="userItems"></param>
    public void RefreshSellList(List<UserItemBase> userItems, SortUtil.SortInfo currentSort, SortUtil.SortInfo defaultSort, List<UserItemBase> selectedItems = null)
    {
        //リストをソートする
        //スキルであれば第一並び順にグレード順を、第二並び順に入手順を積む
        switch (currentSort.type)
        {
            // Skill sorts use grade as the first key and acquisition date as the second, together
            // with currentSort.
            case SortType.SkillActive:
            case SortType.SkillNormal:
                SortUtil.ExecuteSort<UserItemBase>(userItems, SortUtil.gradeSort, SortUtil.dateSort, currentSort);
                break;
            default:
                SortUtil.ExecuteSort<UserItemBase>(userItems, currentSort, defaultSort);
                break;
        }

        RefreshListInner(userItems.ToArray(), selectedItems);

    }

    public void RefreshSellList(List<UserItemBase> userItems, List<UserItemBase> selectedItems = null)
    {
        RefreshListInner(userItems.ToArray(), selectedItems);

    }

    private void OnSelectHook(object val)
    {
        // Shop events take priority: while onSelectItem has a subscriber, sell subscribers are
        // never called. The value is cast with as, so an item of the other type arrives as null.
        if (onSelectItem != null)
        {
            onSelectItem(val as ShopItemDataEntity);
        }
        else if (onSelectSellItem != null)
        {
            onSelectSellItem(val as UserItemBase);
        }
    }

    private void OnLongSelectHook(object val)
    {
        if (onLongSelectItem != null)
        {
            onLongSelectItem(val as ShopItemDataEntity);
        }
        else if (onLongSelectSellItem != null)
        {
            onLongSelectSellItem(val as UserItemBase);
        }
    }

    public ShopItemListItem GetListItem(ShopItemDataEntity data)
    {
        // List.Find returns null when no item matches.
        return (ShopItemListItem)items.Find((ListItemBase o) => (o as ShopItemListItem).EqualData(data));
    }

    public ShopItemListItem GetListItem(UserItemBase data)
    {
        return (ShopItemListItem)items.Find((ListItemBase o) => (o as ShopItemListItem).EqualData(data));
    }

    public Vector3 GetItemPositionFromData(ShopItemDataEntity data)
    {
        if (data != null)
        {
            //売却中のアイテムパネル取得する
            ShopItemListItem item = GetListItem(data);

            //見つかったら返す
            if (item != null)
            {
                return item.transform.position;
            }
        }
        // Vector3.zero is returned both for null data and when no matching panel exists.
        return Vector3.zero;
    }

    public Vector3 GetItemPositionFromData(UserItemBase data)
    {
        if (data != null)
        {
            //売却中のアイテムパネル取得する
            ShopItemListItem item = GetListItem(data);

            //見つかったら返す
            if (item != null)
            {
                return item.transform.position;
            }
        }
        return Vector3.zero;
    }

    public void SetSelectedState()
    {
        // This only ever sets the flag to true; panels for items no longer in _selectedItems keep
        // their flag.
        if (_selectedItems != null && _selectedItems.Count > 0)
        {
            for (int i = 0; i < _selectedItems.Count; i++)
            {
                //売却中のアイテムパネル取得する
                ShopItemListItem item = GetListItem(_selectedItems[i]);

                if (item != null)
                {
                    item.isSelectedMultiSellItem = true;
                }
            }
        }
    }

    #endregion

	public override void Format()
	{
        // The coroutine reference is dropped before the base resets the list.
        _refreshListCoroutine = null;
        base.Format();
	}
}
