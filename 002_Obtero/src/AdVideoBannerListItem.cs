/*
 * Shows one of two banner objects, on or off, depending on whether the user's PokeG ad video
 * reward is available now, and passes taps on the on-state banner to a handler from the owner.
 * SetUp refreshes the banner first and then subscribes the handler. UpdateBanner can be called
 * again later to re-check availability.
 */
using UnityEngine;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;

public class AdVideoBannerListItem : ListItemBase
{
    #region Delegates

    public delegate void AdVideoBannerClickDelegate();

    #endregion

    #region Events

    /// <summary>
    /// Handlers added through SetUp accumulate, because the event is never cleared here. Each SetUp
    /// call adds another subscriber.
    /// </summary>
    private event AdVideoBannerClickDelegate _onAdVideoBannerClick;

    #endregion

    #region UnityField

    [SerializeField]
    private GameObject _adVideoBannerOn;

    [SerializeField]
    private GameObject _adVideoBannerOff;

    #endregion

    #region Public Methods

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the banner
        WireTaps(new GameObject[] { _adVideoBannerOn }, new string[] { "OnAdVideoBannerClick" });
    }

    public void SetUp(AdVideoBannerClickDelegate onAdVideoBannerClick)
    {
        UpdateBanner();

        _onAdVideoBannerClick += onAdVideoBannerClick;
    }

    #endregion

    #region DelegateCaller

    private void OnAdVideoBannerClick()
    {
        if (_onAdVideoBannerClick != null)
        {
            _onAdVideoBannerClick();
        }
    }

    #endregion

    #region UpdateDisplay

    public void UpdateBanner()
    {
        UserAdVideoData userAdVideoData = MyUserData.Instance.GetUserAdVideo(AdVideoRewardType.PokeG);
        // A missing reward record counts as unavailable, so the off banner shows.
        bool isadVideoBanner = (userAdVideoData == null) ? false : userAdVideoData.IsAvailable();

        _adVideoBannerOn.SetActive(isadVideoBanner);
        _adVideoBannerOff.SetActive(!isadVideoBanner);
    }

    #endregion
}
