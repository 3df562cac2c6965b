/*
 * Plays a staggered slide-in over the active items of a vertical scroll list and waits until every
 * slide it started reports completion. Clipping updates on the container are paused for the whole
 * run. Items go in list order when the pivot side matches SlideObject's slide direction. Otherwise
 * each row of itemMaxCount items goes from its last item back to its first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public static class UIAnimationUtil
{
    public static IEnumerator CoListContainerItemSlideAnimation(ScrollViewListContainerBase listContainer, int slideMaxCount)
    {
        // Horizontal lists are left untouched and the coroutine ends at once.
        if (listContainer.alignmentData.direction != ScrollViewListContainerBase.AlignmentData.Direction.Vertical)
        {
            yield break;
        }

        // Pivots not listed in this switch keep isNormal true.
        var isNormal = true;
        switch(listContainer.alignmentData.pivot)
        {
            case ScrollViewListContainerBase.AlignmentData.Pivot.TopLeft:
            case ScrollViewListContainerBase.AlignmentData.Pivot.BottomLeft:
                isNormal = SlideObject.slideDirection == SlideObject.SlideDirection.Left;
                break;
            case ScrollViewListContainerBase.AlignmentData.Pivot.TopRight:
            case ScrollViewListContainerBase.AlignmentData.Pivot.BottomRight:
                isNormal = SlideObject.slideDirection == SlideObject.SlideDirection.Right;
                break;
        }

        listContainer.stopClippingUpdateProcess = true;
        SlideObject.Ready();

        var listItems = listContainer.listItems;
        var listItemCount = listItems.Count;
        var slideCount = 0;
        var nextStartWaitTime = 0.125f;
        // slideCount counts the slides that have started, and each completion callback lowers it,
        // so the final wait ends once all of them have finished.
        SlideObject.OnComplete onComplete = () => { --slideCount; };

        if (isNormal)
        {
            var startDelay = 0f;
            for (var index = 0; index < listItemCount && slideCount < slideMaxCount; ++index)
            {
                var slideObject = GetActiveSlideObject(listItems[index].cachedGameObject);
                if (slideObject != null)
                {
                    slideObject.InitOriginalPosition();
                    slideObject.SlideIn(onComplete, startDelay);
                    // Each step shrinks with the number already started, so with 0.125 the delays
                    // run 0, 0.125, 0.1875, about 0.229 and so on.
                    startDelay += nextStartWaitTime / ((float)slideCount + 1);
                    ++slideCount;
                }
            }
        }
        else
        {
            var itemMaxCount = listContainer.alignmentData.itemMaxCount;
            var startDelay = 0f;

            // slideMaxCount is tested only before each row, so a row that has begun runs to its
            // end.
            for (var index = 0; index < listItemCount && slideCount < slideMaxCount; ++index)
            {
                // Positions past the end of the list are skipped, so 5 items with itemMaxCount 3
                // slide in the order 2, 1, 0, then 4, 3.
                for (var pivotCorrectionIndex = itemMaxCount - 1; 0 <= pivotCorrectionIndex; --pivotCorrectionIndex)
                {
                    var pivotCorrectionedIndex = index + pivotCorrectionIndex;
                    if (listItemCount <= pivotCorrectionedIndex)
                    { 
                        continue;
                    }
                    var slideObject = GetActiveSlideObject(listItems[pivotCorrectionedIndex].cachedGameObject);
                    if (slideObject != null)
                    {
                        slideObject.InitOriginalPosition();
                        slideObject.SlideIn(onComplete, startDelay);
                        startDelay += nextStartWaitTime / ((float)slideCount + 1);
                        ++slideCount;
                    }
                }
                // Together with the loop's ++index, this moves on by one whole row.
                index += (itemMaxCount - 1);
            }
        }
        
        while (0 < slideCount)
        {
            yield return new WaitForEndOfFrame(); //フレーム飛ばし防止
        }
        listContainer.stopClippingUpdateProcess = false;
    }

    /// <summary>
    /// An inactive object gives null, so it is neither slid nor counted.
    /// </summary>
    private static SlideObject GetActiveSlideObject(GameObject go)
    {
        if (go.activeSelf)
        {
            return go.GetComponent<SlideObject>();
        }
        return null;
    }
}
