/*
 * Drives a banner carousel on top of a PageManager. Setup wraps each banner in a BannerPageContent
 * parameter and hands the set to the page manager. It hides the root objects instead when there
 * are no banners or the isAppleGuard flag is set. Auto-advance uses InvokeRepeating of
 * MoveBannerNext, which wraps from the last page to the first. A press stops it, a release
 * restarts it, and each page change restarts the countdown through hooks that Init installs and
 * Format removes.
 */
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Obtero;
using Obtero.Models.Data;
using UnityEngine;

public class BannerPageController : BaseScript
{
    public delegate void BannerClickDelegate(BannerLargeData banner);

    /// <summary>
    /// Objects shown or hidden together by SetActive; null entries are skipped.
    /// </summary>
    [SerializeField] private GameObject[] _disableRoots;

    [SerializeField] protected PageManager _pageManager;

    private BannerClickDelegate _onBannerClick;

    private bool _isAutoMovePage;

    private float _delayAutoMovePage = 0;

    public override void Init()
    {
        base.Init();
        _pageManager.onPageChange = OnPageChangeBanner;
        _pageManager.onPress = OnPressBanner;
    }

    public void Setup(List<BannerLargeData> banners, BannerClickDelegate onBannerClick)
    {
        if (Obtero.Logic.ApplicationLogic.Instance.isAppleGuard)
        {
            SetActive(false);
            return;
        }

        _onBannerClick = onBannerClick;


        if (banners.Count > 0)
        {
            SetActive(true);

            List<BannerPageContent.PageContentParam> sets = new List<BannerPageContent.PageContentParam>();
            foreach (var banner in banners)
            {
                // Every page gets OnBannerClick, which forwards to whichever handler is current.
                sets.Add(new BannerPageContent.PageContentParam(banner, OnBannerClick));
            }
            _pageManager.SetAsync(sets.ToArray());
        }
        else
        {
            SetActive(false);
        }
    }

    void OnBannerClick(BannerLargeData banner)
    {
        if (_onBannerClick != null)
        {
            _onBannerClick(banner);
        }
    }

    /// <summary>
    /// A delay of 0 or less leaves canAutoMovePage false, so nothing is scheduled even when
    /// isAutoMove is true.
    /// </summary>
    public void SetAutoMovePage(bool isAutoMove, float delayTime = 3f)
    {
        _isAutoMovePage = isAutoMove;
        if (_isAutoMovePage)
        {
            _delayAutoMovePage = delayTime;
            StartAutoMovePage();
        }
        else
        {
            _delayAutoMovePage = 0f;
            StopAutoMovePage();
        }
    }

    private bool canAutoMovePage
    {
        get { return _isAutoMovePage && _delayAutoMovePage > 0 && _pageManager.TotalPage > 0; }
    }

    private void StartAutoMovePage()
    {
        // Cancelling first keeps a single repeating call, so each restart resets the countdown
        // instead of stacking timers.
        StopAutoMovePage();
        if (!canAutoMovePage)
        {
            return;
        }
        // The first move comes after one delay and then repeats every delay: with 3 seconds, at 3
        // s, 6 s, 9 s.
        InvokeRepeating("MoveBannerNext", _delayAutoMovePage, _delayAutoMovePage);
    }

    private void StopAutoMovePage()
    {
        CancelInvoke("MoveBannerNext");
    }

    private void MoveBannerNext()
    {
        // The timer also stops itself during a scene change or once auto-move is no longer
        // allowed.
        if (Beltelio.Singleton<SceneManager>.Instance.isChanging || !canAutoMovePage)
        {
            StopAutoMovePage();
            return;
        }

        // With TotalPage 3, page 0 goes to 1 and 1 goes to 2, while page 2 goes back to 0.
        if (_pageManager.CurrentPage < (_pageManager.TotalPage - 1))
        {
            _pageManager.NextPage();
        }
        else
        {
            _pageManager.GoTo(0);
        }
    }

    private void OnPressBanner(bool pressed)
    {
        if (pressed)
        {
            StopAutoMovePage();
        }
        else
        {
            StartAutoMovePage();
        }
    }

    private void OnPageChangeBanner(int page)
    {
        // With a single page, a page change does not restart the timer.
        if (_pageManager.TotalPage > 1)
        {
            StartAutoMovePage();
        }
    }

    public void SetActive(bool isActive)
    {
        if (_disableRoots == null)
        {
            return;
        }
        foreach (var root in _disableRoots)
        {
            if (root != null)
                root.SetActive(isActive);
        }
    }

    public override void Format()
    {
        _onBannerClick = null;
        _pageManager.onPageChange = null;
        _pageManager.onPress = null;
        StopAutoMovePage();
    }
}
