/*
 * Shows the remaining love-card time. It passes the cheer expiry, or null without data, to the
 * base Setup. While the time has not expired it picks an icon from the ratio; otherwise it slides
 * the panel out at once and deactivates it.
 */
using Obtero.Models.Data;
using UnityEngine;

public class CyclingLoveCardViewer : RemainingTimeViewer
{
    [SerializeField]
    private UISprite _iconSprite;

    public void Setup(UserEventCheerLargeData cheerData)
    {
        System.Nullable<System.DateTime> expiredAt = null;
        if (cheerData != null)
        {
            expiredAt = cheerData.expiredAt;
        }
        Setup(expiredAt);
        bool showCheerTime = !isExpired;
        if (showCheerTime)
        {
            // The ratio is truncated toward zero, so 2.5 picks wait_timer_icon_2.
            int ratio = (int) cheerData.ratio;
            _iconSprite.spriteName = string.Format("wait_timer_icon_{0}", ratio);
        }
        else if (_slideInOut != null)
        {
            _slideInOut.SlideOut(true);
        }
        if (gameObject != null)
        {
            gameObject.SetActive(showCheerTime);
        }
    }
}
