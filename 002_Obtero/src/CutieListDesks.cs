/*
 * Holds one page of cutie list rows that can slide in and out; the controller keeps two of these
 * and swaps them. Awake tops the row list up to six with rows from the "CutieListItem" resource.
 * Setup fills each row from the page starting at headIndex, and Refresh redraws a single pair in
 * place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CutieListDesks : MonoBehaviour
{
    [SerializeField]
    private SlideObject _slideObject;
    [SerializeField]
    private List<CutieListItem> _cutieListItems;

    private int _headIndex;

    private void Awake()
    {
        // The scene file filled each desk with its rows.
        for (int i = _cutieListItems.Count; i < 6; i++)
        {
            CutieListItem item = NGUITools.AddChild(gameObject, Resources.Load<GameObject>("CutieListItem")).GetComponent<CutieListItem>();
            item.name = "CutieListItem" + i;
            _cutieListItems.Add(item);
        }
    }

    public SlideObject slideObject
    {
        get
        {
            return _slideObject;
        }
    }

    public int cutieListItemsCount
    {
        get
        {
            return _cutieListItems.Count;
        }
    }

    /// <summary>
    /// Index in the displayed list of the entry shown in row zero; set it before calling Setup.
    /// </summary>
    public int headIndex
    {
        get
        {
            return _headIndex;
        }
        set
        {
            _headIndex = value;
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Setup(CutieListContoller controller, List<CutieListItemPairData> itemDatas)
    {
        for (int i = 0; i < _cutieListItems.Count; ++i)
        {
            var index = i + headIndex;
            // Rows past the end of the list are set up empty. Example: with head 12, 14 entries
            // and 6 rows, rows 0 and 1 show entries 12 and 13, and rows 2 to 5 are empty.
            if (index < itemDatas.Count)
            {
                var pairData = itemDatas[index];
                _cutieListItems[i].Setup(controller, pairData.primaryData, pairData.isSwappable);
            }
            else
            {
                _cutieListItems[i].Setup(controller, null, false);
            }
        }
    }

    public void Refresh(CutieListContoller controller, CutieListItemPairData pairData)
    {
        var item = _cutieListItems.Find(x =>
        {
            // The row is found by the pair's secondary entry, which a row still shows after
            // SetPrimary has switched the pair; with no match on this page, nothing changes.
            return x.itemData == pairData.secondaryData;
        });
        if (item != null)
        {
            item.Setup(controller, pairData.primaryData, pairData.isSwappable);
        }
    }

    public void ReleaseAvatars()
    {
        foreach (var cutieListItem in _cutieListItems)
        {
            cutieListItem.ReleaseAvatar();
        }
    }

    /// <summary>
    /// Swaps the callers' variables, not the desks' contents.
    /// </summary>
    public static void Swap(ref CutieListDesks a, ref CutieListDesks b)
    {
        var tmp = a;
        a = b;
        b = tmp;
    }
}
