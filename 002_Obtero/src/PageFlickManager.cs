/*
 * Replaces the base release handling so a fast flick can jump several pages, scaled by its speed.
 * A slow release snaps to whichever page is closest to the current scroll position.
 */
using UnityEngine;

public class PageFlickManager : PageIndexManager
{

    [SerializeField]
    private float speedStep = 10f;
    [SerializeField]
    private int maxPageSlideInFlick = 3;

    protected override void FastSlide(float speed, Vector3 curPosition)
    {
        // For example, speed 35 with step 10 gives (35-10)/10 = 2.5, truncated to 2 pages. Speeds
        // from 10 to under 20 give 0, and the result is capped by maxPageSlideInFlick.
        var page = (int)((speed-10f) / this.speedStep);
        page = Mathf.Min(page, this.maxPageSlideInFlick);
        // Content that moved left since the press (smaller x) means advancing to later pages.
        var dir = curPosition.x < this.mLastLocalPos.x ? 1 : -1;
        var nextCheckPage = this.CurrentPage + (dir * page);
        var nearPage = this.GetNearPage();
        // The flick never lands short of the nearest page in its direction. For example, a forward
        // flick computing page 2 while page 3 is nearest goes to 3.
        if (dir > 0)
        {
            if (nextCheckPage < nearPage)
                nextCheckPage = nearPage;
        }
        else
        {
            if (nextCheckPage > nearPage)
                nextCheckPage = nearPage;
        }

        // The target is clamped to the valid page range before moving.
        if (nextCheckPage >= this.TotalPage) nextCheckPage = this.TotalPage - 1;
        if (nextCheckPage < 0) nextCheckPage = 0;
        this.GoTo(nextCheckPage);
    }

    protected override void SlowSlide()
    {
        var nearPage = GetNearPage();
        GoTo(nearPage);
    }

    protected int GetNearPage()
    {
        float nextPos = this.moveTarget.localPosition.x;
        // A page is centered when moveTarget x equals minus the page's x, so this sum is the
        // page's distance from center.
        float distance = Mathf.Abs(nextPos + this.pages[0].transform.localPosition.x);
        int nearPage = 0;
        for (int i = 1; i < this.TotalPage; i++)
        {
            float nextDis = Mathf.Abs(nextPos + this.pages[i].transform.localPosition.x);
            if (nextDis < distance)
            {
                distance = nextDis;
                nearPage = i;
            }
        }
        
        return nearPage;
    }
}
