/*
 * The gold purchase list, built from market items plus optional rows. An ad video banner comes
 * first when that game function is enabled, then a campaign banner when SetBannerData supplied
 * one, and external reward rows come last when the user has views left. RefreshList clears and
 * rebuilds the rows in a coroutine, then starts a slide-in. Taps are passed outward: buy requests
 * to onRequestBuying, the ad video banner to onAdVideoBannerClick, and the campaign banner to the
 * handler from SetBannerData. SetBannerData must be called before RefreshList for the campaign row
 * to appear.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;

public class PurchaseGoldList : ExternalRewardListContainer
{
    #region Delegates

    public delegate void BannerClickDelegate(BannerLargeData banner);

    #endregion

    #region Events

    private event AdVideoBannerClickDelegate _onAdVideoBannerClick;

    /// <summary>
    /// Public add and remove over the private event let callers subscribe, while only this class
    /// can invoke or clear it.
    /// </summary>
    public event AdVideoBannerClickDelegate onAdVideoBannerClick
    {
        add { _onAdVideoBannerClick += value; }
        remove { _onAdVideoBannerClick -= value; }
    }

    public delegate void AdVideoBannerClickDelegate();

    public event PurchaseGoldListItem.OnRequestBuyingDelegate onRequestBuying;

    #endregion

    #region Methods [Release events]

    /// <summary>
    /// Clears only outside subscribers; the campaign handler is cleared by Format.
    /// </summary>
    public void ReleaseEvents()
    {
        onRequestBuying = null;
        _onAdVideoBannerClick = null;
    }

    #endregion

    [SerializeField]
    private PurchaseGoldCampaignListItem _campaignListItemPrefab;

    [SerializeField]
    private AdVideoBannerListItem _adVideoBannerListItemPrefab;

    private AdVideoBannerListItem _adVideoBannerListItem;

    private BannerLargeData _campaignBannerData;

    private BannerClickDelegate _onCampaignBannerClick;

    private int AdCount;

    public override void Awake()
    {
        base.Awake();
        // The scene file gave the list its item prefab.
        SetListItemPrefab(Resources.Load<PurchaseGoldListItem>("PurchaseGoldListItem"));
        // It held the campaign banner's row as a prefab, not as a live row.
        _campaignListItemPrefab = Resources.Load<PurchaseGoldCampaignListItem>("PurchaseGoldCampaignListItem");
    }

    #region Public methods(Setups)

    #region campaignBanner

    public void SetBannerData(BannerLargeData banner, BannerClickDelegate onBannerClick)
    {
        _campaignBannerData = banner;

        _onCampaignBannerClick = onBannerClick;
    }

    #endregion

    public void RefreshList(IEnumerable<MarketItemLargeData> items)
    {
        StartCoroutine(CoRefreshList(items));
    }

    #endregion

    #region Private methods

    /// <summary>
    /// リストリフレッシュ（コルーチン）
    /// </summary>
    private IEnumerator CoRefreshList(IEnumerable<MarketItemLargeData> items)
    {
        Clear();

        // Waits one frame after Clear before creating rows.
        yield return 0;

        if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Ad_Video))
        {
            // The row is kept so that UpdateAdVideoBanner can refresh it later.
            _adVideoBannerListItem = GenerateListItemObject(_adVideoBannerListItemPrefab, false);
            CreateListItem(_adVideoBannerListItem, false);
            _adVideoBannerListItem.SetUp(OnAdVideoBannerClick);
        }

        if (_campaignBannerData != null)
        {
            PurchaseGoldCampaignListItem item = GenerateListItemObject(_campaignListItemPrefab, false);
            CreateListItem(item, false);
            item.SetUp(_campaignBannerData, OnCampaignBannerClick);
        }

        // 通常のアイテムを作成
        if (items != null)
        {
            foreach (var val in items)
            {
                // Items whose IsOpen is false are skipped.
                if (val.IsOpen())
                {
                    CreateListItem<PurchaseGoldListItem>(false).SetUp(val, OnRequestBuying);
                }
            }
        }

        // With zero remaining views no external reward rows are added, and
        // CreateExternalRewardListItems also requires IsUserShownCAR.
        if (MyUserData.Instance.GetAdCount > 0)
        {
            CreateExternalRewardListItems(false);
        }

        // Every row is added with reposition false, and the slide starts only after all rows
        // exist.
        base.StartSlide(SlideObject.SlideDirection.Left, 10, false);
    }

    #endregion

    /// <summary>
    /// バナータップ時の呼び出し
    /// </summary>
    private void OnCampaignBannerClick(BannerLargeData bannerData)
    {
        // Null banner data is dropped rather than passed on.
        if (_onCampaignBannerClick != null && bannerData != null)
        {
            _onCampaignBannerClick(bannerData);
        }
    }

    private void OnAdVideoBannerClick()
    {
        if (_onAdVideoBannerClick != null)
        {
            _onAdVideoBannerClick();
        }
    }

    public void UpdateAdVideoBanner()
    {
        // The row is null before the first refresh, after Format, or when the ad video function
        // was off at refresh time. In those cases this does nothing.
        if (_adVideoBannerListItem != null)
        {
            _adVideoBannerListItem.UpdateBanner();
        }
    }

    private void OnRequestBuying(MarketItemLargeData val)
    {
        // forward delegate
        if (onRequestBuying != null)
        {
            onRequestBuying(val);
        }
    }

    #region Format

    public override void Format()
    {
        _campaignBannerData = null;

        _onCampaignBannerClick = null;

        _adVideoBannerListItem = null;

        _onAdVideoBannerClick = null;

        base.Format();
    }
    #endregion
}
