/*
 * Shows the user's own cheer ratio until it expires; after that it slides out when a slider is set
 * and deactivates itself.
 */
using System;
using UnityEngine;
using Obtero.Models.Data;

public class EventUserCheerViewer : RemainingTimeViewer
{
    [SerializeField]
    private NumberImage _cheerNumber;

    public void Setup(UserEventCheerLargeData cheerData)
    {
        DateTime? expiredAt = null;
        if (cheerData != null)
        {
            expiredAt = cheerData.expiredAt;
        }
        Setup(expiredAt);

        // これから報告時間として表示するかどうか
        bool isShow = !isExpired;

        if (isShow)
        {
            // The cast truncates the float ratio toward zero, so 1.9 displays as 1.
            var cheerRatio = (int)cheerData.ratio;
            _cheerNumber.SetNumber(cheerRatio);
        }
        else if (_slideInOut != null)
        {
            _slideInOut.SlideOut();
        }

        if (gameObject != null)
        {
            gameObject.SetActive(isShow);
        }
    }
}
