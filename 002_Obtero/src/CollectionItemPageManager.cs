/*
 * Manages the two flick pages of the collection item strip. SetUp puts the last five items on page
 * one and any earlier ones on page two, then builds the pages through SetAsync. CreateNewIcon adds
 * an item to page one and moves the oldest overflowing icon to page two. The page button and
 * dragging are enabled only while page two has icons and page changes are allowed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using Obtero.Models.Data;

public class CollectionItemPageManager : PageFlickManager
{
    const int _iconDisplayNumPerPage = 5;
    List<ItemData> _items;

    public CollectionItemPageContent GetCollectionItemPage(int page)
    {
        // Returns null for an index out of range, including any call made before the pages are
        // built.
        if (page >= 0 && page < _collectionItemPages.Count)
            return _collectionItemPages[page];
        return null;
    }

    List<CollectionItemPageContent> _collectionItemPages = new List<CollectionItemPageContent>();

    bool _dragAllow = true;
    public bool pageChangeAllow
    {
        set
        {
            _dragAllow = value;
            UpdateDragLock();
        }
    }

    public Vector3 GetInitIconWorldPosition()
    {
        CollectionItemPageContent itemPageContent1 = GetCollectionItemPage(0);
        if (itemPageContent1 == null)
        {
            return Vector3.zero;
        }
        return itemPageContent1.GetLeftTopPosition();
    }

    /// <summary>
    /// もやしを作って追加する
    /// </summary>
    /// <param name="item"></param>
    public void CreateNewIcon(ItemData item)
    {
        CollectionItemPageContent itemPageContent1 = GetCollectionItemPage(0);
        CollectionItemPageContent itemPageContent2 = GetCollectionItemPage(1);
        // Does nothing until both pages exist.
        if (itemPageContent1 == null || itemPageContent2 == null)
        {
            return;
        }
        itemPageContent1.CreateNewIcon(item);
        // Page one can hold six icons right after CreateNewIcon; the oldest of them is carried
        // over to page two.
        ItemData oldItem = itemPageContent1.DeleteOldIcon();
        if (oldItem != null)
        {
            itemPageContent2.CreateNewIcon(oldItem);
            ShowPageButton();
        }
    }

    /// <summary>
    /// 表示しているアイコンを右に移動する
    /// </summary>
    public void MoveIconsRight(float time)
    {
        for (int i = 0; i < _collectionItemPages.Count; i++)
        {
            _collectionItemPages[i].MoveIconsRight(time);
        }
    }

    /// <summary>
    /// アイテムを並べてエリアを作る
    /// </summary>
    /// <param name="items"></param>
    public void SetUp(List<ItemData> items)
    {
        int page1Index = 0;
        int page1Count = items.Count;

        if (items.Count > _iconDisplayNumPerPage)
        {
            // For example, with eight items page one gets items 3–7 and page two gets items 0–2.
            // With five or fewer, page one gets all of them and page two gets an empty range.
            page1Index = items.Count - _iconDisplayNumPerPage;
            page1Count = _iconDisplayNumPerPage;
        }

        int page2Index = 0;
        int page2Count = 0;

        if (items.Count > _iconDisplayNumPerPage)
        {
            page2Index = 0;
            page2Count = items.Count - _iconDisplayNumPerPage;
        }

        List<ItemData> page1Items = items.GetRange(page1Index, page1Count);
        List<ItemData> page2Items = items.GetRange(page2Index, page2Count);

        SetAsync(SetUpCollectionItemPage, page1Items, page2Items);
    }

    #region private

    void SetUpCollectionItemPage()
    {
        // Passed to SetAsync; fills the page list from the page objects, in page order.
        for (int i = 0; i < pageGameObjects.Count; i++)
        {
            _collectionItemPages.Add(pageGameObjects[i].GetComponent<CollectionItemPageContent>());
        }

        //2ページ目にアイコンがあればページボタンを表示する
        CollectionItemPageContent itemPageContent2 = GetCollectionItemPage(1);
        if (itemPageContent2 != null && itemPageContent2.iconSprites.Count > 0)
        {
            ShowPageButton();
        }
        else
        {
            HidePageButton();
        }
    }

    void UpdateDragLock()
    {
        CollectionItemPageContent page2 = GetCollectionItemPage(1);
        // Dragging needs both the permission set through pageChangeAllow and at least one icon on
        // page two.
        if (_dragAllow && page2 != null && page2.iconSprites.Count > 0)
        {
            dragEnable = true;
            SetEnable(true);
        }
        else
        {
            dragEnable = false;
            SetEnable(false);
        }
    }

    void ShowPageButton()
    {
        _showPageButton = true;
        UpdateDragLock();
        NotifyPageChange();
    }

    void HidePageButton()
    {
        _showPageButton = false;
        UpdateDragLock();
        NotifyPageChange();
    }
    #endregion
}
