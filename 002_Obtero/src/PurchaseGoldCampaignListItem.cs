/*
 * A list row for a campaign banner. It keeps the banner data given to SetUp and, when tapped,
 * passes that data to the supplied click handler. Unlike AdVideoBannerListItem, SetUp replaces the
 * handler rather than adding one. A tap before SetUp does nothing.
 */
using UnityEngine;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;

public class PurchaseGoldCampaignListItem : ListItemBase
{
    #region Delegates

    public delegate void BannerClickDelegate(BannerLargeData banner);

    #endregion

    #region Field

    private BannerLargeData _bannerData;

    private BannerClickDelegate _onBannerClick;

    #endregion

    #region Public Methods

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the banner taps OnBannerClick
        WireTaps("OnBannerClick");
    }

    public void SetUp(BannerLargeData bannerData, BannerClickDelegate onBannerClick)
    {
        _bannerData = bannerData;

        _onBannerClick = onBannerClick;
    }

    #endregion

    #region DelegateCaller

    private void OnBannerClick()
    {
        if (_onBannerClick != null)
        {
            _onBannerClick(_bannerData);
        }
    }

    #endregion
}
