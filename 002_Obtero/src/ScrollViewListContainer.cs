/*
 * Creates every list item at once from a caller-built list, optionally surrounded by one line of
 * head and one line of tail padding items. GetItemAt maps data indices past the head padding and
 * rejects indices that land in the tail padding.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollViewListContainer : ScrollViewListContainerBase
{
    [SerializeField]
    private ScrollViewListContainerItem _headPaddingPrefab;
    [SerializeField]
    private ScrollViewListContainerItem _tailPaddingPrefab;

    private int _headPaddingCount;
    private int _tailPaddingCount;

    public IScrollViewListContainerItem GetItemAt(int index)
    {
        if (index < 0)
        {
            return null;
        }

        // With 3 head padding items, data index 0 is `listItems[3]`. Indices in the tail padding
        // return null.
        index += _headPaddingCount;
        return (index < listItems.Count - _tailPaddingCount) ? listItems[index] : null;
    }

    public void Set(List<IScrollViewListContainerItem> list)
    {
        Clear();

        var addList = new List<IScrollViewListContainerItem>();

        // 何も表示していないとマスクのサイズが変わってしまったりレイアウトが崩れてしまうので
        // 先頭と最後にpadding分のオブジェクトを挿入して表示しているフリをさせる
        if (_headPaddingPrefab != null)
        {
            // Padding counts are assigned only when a prefab exists, so Set relies on Clear having
            // reset them to 0.
            _headPaddingCount = alignmentData.itemMaxCount;
            for (int i = 0; i < _headPaddingCount; ++i)
            {
                addList.Add(GetListItemObject(_headPaddingPrefab));
            }
        }

        addList.AddRange(list);

        if (_tailPaddingPrefab != null)
        {
            _tailPaddingCount = alignmentData.itemMaxCount;
            for (int i = 0; i < _tailPaddingCount; ++i)
            {
                addList.Add(GetListItemObject(_tailPaddingPrefab));
            }
        }
        AddRangeInternal(addList);
    }

    public override void Clear()
    {
        // Resetting here keeps the padding counts from a previous Set from shifting GetItemAt when
        // a prefab is now absent.
        _headPaddingCount = 0;
        _tailPaddingCount = 0;
        base.Clear();
    }
}
