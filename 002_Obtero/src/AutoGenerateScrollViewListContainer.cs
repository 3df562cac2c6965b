/*
 * Keeps only a window of list items alive for a long virtual list and creates or removes items at
 * its edges as the scroll view moves. Every slot has a global index: optional head padding line,
 * then data items fetched through getListItemObjectDelegate, then optional tail padding line.
 * `_currentHeadItemIndex` gives the global index of `listItems[0]`. `_currentHeadLineOffset` gives
 * where that item's line starts on the axis along which lines stack. Call UpdateCacheSetting
 * first, then Set or InsertRange. CheckWithinRange must then run before ApplyOutOfRange can resize
 * the window, which RepositionInternal re-arms.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoGenerateScrollViewListContainer : ScrollViewListContainerBase
{
    [SerializeField]
    private int _minLineCount = 6;
    [SerializeField]
    private bool _deleteItemOutOfRange = true;
    [SerializeField]
    private ScrollViewListContainerItem _headPaddingPrefab;
    [SerializeField]
    private ScrollViewListContainerItem _tailPaddingPrefab;

    /// <summary>
    /// Data count plus both padding lines, so global indices run from 0 to this value minus one.
    /// </summary>
    private int _itemTotalCount;
    private int _itemMinCount;
    private int _currentHeadItemIndex;
    private int _headPaddingCount;
    private int _tailPaddingCount;
    private bool _isHorizontal;
    private int _xSignReposition;
    private int _ySignReposition;
    private int _itemMaxCountInLine;
    private Vector2 _itemStartPosition;
    private float _currentHeadLineOffset;
    /// <summary>
    /// Set only by CheckWithinRange and cleared by RepositionInternal, so ApplyOutOfRange acts once
    /// per fresh range check on the current layout.
    /// </summary>
    private bool _alreadyCheckWithinRange;
    /// <summary>
    /// Receives the data index with head padding already subtracted, and is called once for each
    /// data slot that enters the window.
    /// </summary>
    public delegate IScrollViewListContainerItem GetListItemObjectDelegate(int index);
    public GetListItemObjectDelegate getListItemObjectDelegate;

    public IScrollViewListContainerItem GetItemAt(int index)
    {
        if (index < 0)
        {
            return null;
        }
       
        // Maps a data index to a window index. With 3 head padding slots and head index 6, data
        // index 5 becomes global 8 and then window index 2. Indices outside the window or inside
        // the tail padding give null.
        index += _headPaddingCount;
        if (index < _itemTotalCount - _tailPaddingCount)
        {
            index -= _currentHeadItemIndex;
            if ((0 <= index) && (index < listItems.Count))
            {
                return listItems[index];
            }
        }
        return null;
    }

    public void UpdateCacheSetting()
    {
        // Must run before Set or InsertRange, because they read the padding counts, minimum count
        // and line size cached here.
        Clear();
		_isHorizontal = alignmentData.direction == ScrollViewListContainerBase.AlignmentData.Direction.Horizontal;
        _itemMaxCountInLine = alignmentData.itemMaxCount;
        _xSignReposition = _ySignReposition = 1;
        alignmentData.GetLineDirectionSign(out _xSignReposition, out _ySignReposition);
        // With `_minLineCount` 6 and 3 items per line, at least 18 items are created. A value
        // below 1 still yields one line.
        _itemMinCount = Mathf.Max(1, _minLineCount) * _itemMaxCountInLine;
        _itemStartPosition = new Vector2(alignmentData.startPosition.x, alignmentData.startPosition.y);
        // Each padding prefab fills exactly one full line.
        _headPaddingCount = (_headPaddingPrefab != null) ? _itemMaxCountInLine : 0;
        _tailPaddingCount = (_tailPaddingPrefab != null) ? _itemMaxCountInLine : 0;
    }

    /// <summary>
    /// Builds `count` items for consecutive global indices starting at `index`, choosing a head
    /// padding, data or tail padding item for each one.
    /// </summary>
    private List<IScrollViewListContainerItem> GetListItemObjectList(int index, int count)
    {
        var list = new List<IScrollViewListContainerItem>();

        for (int i = 0; i < count; ++i)
        {
            IScrollViewListContainerItem item;
            int itemIndex = i + index;
            if (itemIndex < _headPaddingCount)
            {
                item = GetListItemObject(_headPaddingPrefab);
            }
            else if (itemIndex < _itemTotalCount - _tailPaddingCount)
            {
                item = getListItemObjectDelegate(itemIndex - _headPaddingCount);
            }
            else
            {
                item = GetListItemObject(_tailPaddingPrefab);
            }
            list.Add(item);
        }
        return list;
    }

    public void Set(int count)
    {
        Clear();
        if (count <= 0)
        {
            return;
        }

        _itemTotalCount = count + _headPaddingCount + _tailPaddingCount;
        // Only the first `_itemMinCount` slots are created. ApplyOutOfRange adds the rest as they
        // come into range.
        int first = Mathf.Min(_itemTotalCount, _itemMinCount);
        AddRangeInternal(GetListItemObjectList(0, first));
        _currentHeadItemIndex = 0;
        // A horizontal layout stacks lines along y, so the head line starts at start.y. A vertical
        // layout stacks them along x.
        _currentHeadLineOffset = _isHorizontal ? _itemStartPosition.y : _itemStartPosition.x;
        Reposition();
        ResetScrollView();
    }

    public void InsertRange(int index, int count)
    {
        if (count <= 0)
        {
            return;
        }

        if (listItems.Count == 0)
        {
            Set(count);
            return;
        }

        index += _headPaddingCount;
        // Insertion points inside the padding are clamped to the data region's edges.
        int insertIndex = Mathf.Clamp(index, _headPaddingCount, _itemTotalCount - _tailPaddingCount);
        _itemTotalCount += count;
        int currentTailItemIndex = _currentHeadItemIndex + listItems.Count;
        // For an insertion before the window, existing window items shift back by `count`. The new
        // items fill global indices starting at the unchanged head, and are fetched from there.
        if (insertIndex <= _currentHeadItemIndex)
        {
            InsertRangeInternal(0, GetListItemObjectList(_currentHeadItemIndex, count));
        }
        else if (insertIndex < currentTailItemIndex)
        {
            InsertRangeInternal(insertIndex - _currentHeadItemIndex, GetListItemObjectList(insertIndex, count));
        }
        else
        {
            // For an insertion after the window, new items are added only while the window is
            // below `_itemMinCount` plus one line. Otherwise the new items wait for scrolling.
            int canInsertCount = _itemMinCount + _itemMaxCountInLine - listItems.Count;
            if (canInsertCount <= 0)
            {
                return;
            }

            int endPreGetIndex = currentTailItemIndex + Mathf.Min(count, canInsertCount);
            // The end is rounded up to the next line boundary and capped by the total. With 3 per
            // line, 18 items shown and a new total of 23, appending 5 gives 18+3=21, then 24,
            // capped to 23, so 5 items are added.
            endPreGetIndex = Mathf.Min(endPreGetIndex / _itemMaxCountInLine * _itemMaxCountInLine + _itemMaxCountInLine, _itemTotalCount);
            int tailInsertCount = endPreGetIndex - currentTailItemIndex;
            AddRangeInternal(GetListItemObjectList(currentTailItemIndex, tailInsertCount));
        }
        Reposition();
    }

    public override void Clear()
    {
        base.Clear();
        _currentHeadItemIndex = 0;
        // After clearing, the window is empty again.
        _itemTotalCount = 0;
    }

    /// <summary>
    /// Moves `_currentHeadLineOffset` from the line of oldHeadItemIndex to the line of
    /// newHeadItemIndex. Both are measured in lines relative to the current head, using the line
    /// sizes of items still in `listItems`. The items of every line crossed must therefore be
    /// present when this runs.
    /// </summary>
    private void CalcHeadLineOffset(int newHeadItemIndex, int oldHeadItemIndex)
    {
        int currentHeadIndex1 = _currentHeadItemIndex / _itemMaxCountInLine;

        int newHeadIndex2 = newHeadItemIndex / _itemMaxCountInLine - currentHeadIndex1;
        int oldHeadIndex3 = oldHeadItemIndex / _itemMaxCountInLine - currentHeadIndex1;
        if (newHeadIndex2 == oldHeadIndex3)
        {
            return;
        }

        int listCount = listItems.Count;

        // The first window item may sit mid-line, so counting starts at its column.
        int headIndex = _currentHeadItemIndex % _itemMaxCountInLine;
        int maxIndexInLine = _itemMaxCountInLine;
        // Only lines up to the farther of the two heads are measured, each at its tallest item
        // along the stacking axis.
        int lineCount = Mathf.Max(newHeadIndex2, oldHeadIndex3) + 1;
        float[] lineMaxSizeList = new float[lineCount];
        float headLineOffset = _currentHeadLineOffset;

        float padding;
        if (_isHorizontal)
        {
            padding = alignmentData.padding.y;
            for (int i = 0, itemIndex = headIndex, lineIndex = 0; i < listCount; ++i)
            {
                var size = listItems[i].cacheBounds.size;
                lineMaxSizeList[lineIndex] = Mathf.Max(lineMaxSizeList[lineIndex], size.y);
                if (++itemIndex >= maxIndexInLine)
                {
                    itemIndex = 0;
                    ++lineIndex;
                    if (lineCount <= lineIndex)
                        break;
                }
            }
        }
        else
        {
            padding = alignmentData.padding.x;
            for (int i = 0, itemIndex = headIndex, lineIndex = 0; i < listCount; ++i)
            {
                var size = listItems[i].cacheBounds.size;
                lineMaxSizeList[lineIndex] = Mathf.Max(lineMaxSizeList[lineIndex], size.x);
                if (++itemIndex >= maxIndexInLine)
                {
                    itemIndex = 0;
                    ++lineIndex;
                    if (lineCount <= lineIndex)
                        break;
                }
            }
        }

        // Moving up subtracts the sizes of lines above the old head. Moving down adds them. From
        // old 0 to new 2, the offset grows by line0+padding+line1+padding.
        if (newHeadIndex2 < oldHeadIndex3)
        {
            for (int i = oldHeadIndex3; newHeadIndex2 < i; --i)
            {
                headLineOffset -= lineMaxSizeList[i - 1] + padding;
            }
        }
        else
        {
            for (int i = oldHeadIndex3; i < newHeadIndex2; ++i)
            {
                headLineOffset += lineMaxSizeList[i] + padding;
            }
        }

        _currentHeadLineOffset = headLineOffset;
    }

    protected override void RepositionInternal()
    {
        int listCount = listItems.Count;

        int headIndex = _currentHeadItemIndex % _itemMaxCountInLine;
        int offsetLineIndex = 0;
        int maxIndexInLine = _itemMaxCountInLine;
        // One extra line covers a window that starts mid-line. Eighteen items at 3 per line
        // starting at column 1 span 7 lines.
        int lineCount = listCount / _itemMaxCountInLine + 1;
        float[] sizeList, offsetList;
        // Horizontal: `sizeList` holds each column's widest item and `offsetList` each line's
        // tallest. Vertical swaps the roles: `sizeList` per line along x, `offsetList` per slot
        // along y.
        if (_isHorizontal)
        {
            sizeList = new float[maxIndexInLine];
            offsetList = new float[lineCount];
            for (int i = 0, itemIndex = headIndex, lineIndex = offsetLineIndex; i < listCount; ++i)
            {
                var size = listItems[i].cacheBounds.size;
                sizeList[itemIndex] = Mathf.Max(sizeList[itemIndex], size.x);
                offsetList[lineIndex] = Mathf.Max(offsetList[lineIndex], size.y);
                if (++itemIndex >= maxIndexInLine)
                {
                    itemIndex = 0;
                    ++lineIndex;
                }
            }
        }
        else
        {
            sizeList = new float[lineCount];
            offsetList = new float[maxIndexInLine];
            for (int i = 0, itemIndex = offsetLineIndex, lineIndex = headIndex; i < listCount; ++i)
            {
                var size = listItems[i].cacheBounds.size;
                sizeList[itemIndex] = Mathf.Max(sizeList[itemIndex], size.x);
                offsetList[lineIndex] = Mathf.Max(offsetList[lineIndex], size.y);
                if (++lineIndex >= maxIndexInLine)
                {
                    lineIndex = 0;
                    ++itemIndex;
                }
            }
        }

        Vector2 padding = alignmentData.padding;

        if (_isHorizontal)
        {
            // The returned list is indexed by column and gives each column's start along the line.
            var list = GetOffsetList(sizeList, padding.x, _itemStartPosition.x);
            float headLineOffset = _currentHeadLineOffset;
            for (int i = 0, itemIndex = headIndex, lineIndex = offsetLineIndex; i < listCount; ++i)
            {
                var item = listItems[i];
                var center = item.cacheBounds.center;
                // Each item is centred in its cell by adding half the cell size and subtracting
                // its bounds centre. The sign fields flip the growth direction.
                item.cachedGameObject.transform.localPosition = new Vector3(
                    _xSignReposition * (list[itemIndex] + sizeList[itemIndex] * 0.5f - center.x),
                    _ySignReposition * (headLineOffset + offsetList[lineIndex] * 0.5f - _ySignReposition * center.y));
                if (++itemIndex >= sizeList.Length)
                {
                    // Moving to the next line advances by this line's size plus padding.
                    headLineOffset += offsetList[lineIndex] + padding.y;
                    itemIndex = 0;
                    ++lineIndex;
                }
            }
        }
        else
        {
            float[] list = GetOffsetList(offsetList, padding.y, _itemStartPosition.y);
            float headLineOffset = _currentHeadLineOffset;
            for (int i = 0, itemIndex = offsetLineIndex, lineIndex = headIndex; i < listCount; ++i)
            {
                var item = listItems[i];
                var center = item.cacheBounds.center;
                item.cachedGameObject.transform.localPosition = new Vector3(
                    _xSignReposition * (headLineOffset + sizeList[itemIndex] * 0.5f - center.x),
                    _ySignReposition * (list[lineIndex] + offsetList[lineIndex] * 0.5f - _ySignReposition * center.y));
                if (++lineIndex >= offsetList.Length)
                {
                    headLineOffset += sizeList[itemIndex] + padding.x;
                    lineIndex = 0;
                    ++itemIndex;
                }
            }
        }

        // Positions changed, so a new CheckWithinRange is required before ApplyOutOfRange resizes
        // the window.
        _alreadyCheckWithinRange = false;
    }

    protected override void CheckWithinRange(bool force)
    {
        base.CheckWithinRange(force);
        _alreadyCheckWithinRange = true;
    }

    protected override void ApplyOutOfRange()
    {
        // Skips unless a range check has happened since the last reposition.
        if (!_alreadyCheckWithinRange)
        {
            return;
        }
        _alreadyCheckWithinRange = false;
        DeactivateOutOfRange();

        int firstActiveIndex = -1;
        int lastActiveIndex = -1;
        for (int i = 0, iEnd = listItems.Count; i < iEnd; ++i)
        {
            if (listItems[i].cachedGameObject.activeSelf)
            {
                if (firstActiveIndex < 0)
                {
                    firstActiveIndex = i;
                }
                lastActiveIndex = i;
            }
        }
        // No active item means nothing is visible to anchor the window, so it is left unchanged.
        if ((firstActiveIndex < 0) || (lastActiveIndex < 0))
        {
            return;
        }

        // 新しく作成する領域を決定
        int redundancySize = _itemMaxCountInLine * 3;
        int currentListItemFirstIndex = _currentHeadItemIndex;
        int currentListItemLastIndex = _currentHeadItemIndex + listItems.Count;

        int newFirstIndex = currentListItemFirstIndex + firstActiveIndex - redundancySize;
        int newLastIndex = currentListItemFirstIndex + lastActiveIndex + 1 + redundancySize;
        int startIndex = currentListItemFirstIndex;
        int endIndex = currentListItemLastIndex;
        // Grows the head only when more than one line is missing. With 3 per line, head 12 and
        // first active 0, newFirst is 3 and startIndex is 3/3*3+3=6. A negative newFirst becomes
        // at most 0.
        if (newFirstIndex < currentListItemFirstIndex && _itemMaxCountInLine < (currentListItemFirstIndex - newFirstIndex))
        {
            startIndex = newFirstIndex / _itemMaxCountInLine * _itemMaxCountInLine + _itemMaxCountInLine;
            startIndex = Mathf.Max(startIndex, 0);
        }

        if (currentListItemLastIndex < newLastIndex && _itemMaxCountInLine < (newLastIndex - currentListItemLastIndex))
        {
            // The end is rounded down to a line boundary and capped by the total.
            endIndex = newLastIndex / _itemMaxCountInLine * _itemMaxCountInLine;
            endIndex = Mathf.Min(endIndex, _itemTotalCount);
        }

        if (_deleteItemOutOfRange)
        {
            if (currentListItemFirstIndex < newFirstIndex)
            {
                // Trimming the head still keeps at least `_itemMinCount` items before endIndex,
                // and only when over a line would go.
                newFirstIndex = Mathf.Min(newFirstIndex, endIndex - _itemMinCount);
                if (_itemMaxCountInLine < (newFirstIndex - currentListItemFirstIndex))
                {
                    startIndex = newFirstIndex / _itemMaxCountInLine * _itemMaxCountInLine;
                }
            }

            if (currentListItemLastIndex > newLastIndex)
            {
                // Trimming the tail likewise keeps `_itemMinCount` items after startIndex,
                // rounding the end up to the next line.
                newLastIndex = Mathf.Max(newLastIndex, startIndex + _itemMinCount);
                if (_itemMaxCountInLine < (currentListItemLastIndex - newLastIndex))
                {
                    endIndex = newLastIndex / _itemMaxCountInLine * _itemMaxCountInLine + _itemMaxCountInLine;
                }
            }
        }

        // 先頭の調整
        if (startIndex < currentListItemFirstIndex)
        {
            int count = currentListItemFirstIndex - startIndex;
            // The head index is updated before CalcHeadLineOffset so the new items are measured
            // for the lines above the old head.
            InsertRangeInternal(0, GetListItemObjectList(startIndex, count));
            _currentHeadItemIndex = startIndex;
            CalcHeadLineOffset(_currentHeadItemIndex, currentListItemFirstIndex);
            Reposition();
        }
        else if (currentListItemFirstIndex < startIndex)
        {
            // The offset is computed before removal, while the lines leaving the window can still
            // be measured. Remaining items keep their positions, so no reposition follows.
            CalcHeadLineOffset(startIndex, currentListItemFirstIndex);
            int count = startIndex - currentListItemFirstIndex;
            RemoveRangeInternal(0, count);
            _currentHeadItemIndex = startIndex;
        }

        // 末尾の調整
        if (currentListItemLastIndex < endIndex)
        {
            int count = endIndex - currentListItemLastIndex;
            AddRangeInternal(GetListItemObjectList(currentListItemLastIndex, count));
            Reposition();
        }
        else if (endIndex < currentListItemLastIndex)
        {
            int count = currentListItemLastIndex - endIndex;
            // currentListItemLastIndex is global and unaffected by head removal, so the tail is
            // trimmed from the list's current end.
            int index = listItems.Count - count;
            RemoveRangeInternal(index, count);
        }
    }
}
