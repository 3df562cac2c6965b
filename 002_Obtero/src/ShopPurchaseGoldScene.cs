/*
 * Runs the gold purchase screen: it loads an optional campaign banner and the player's gold
 * information, then sets up the store through MarketManager and shows the store items in
 * _goldList. InitAsync chains the loading steps in a task and, on success, goes straight into the
 * market set-up. That set-up's handlers route store results, purchases, restores and errors back
 * to this scene. The screen also offers a rewarded ad video for gold and links to three agreement
 * texts. Format releases the market and the list events that OnSucceededSendAgreement registers.
 */
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;
using System.Collections.Generic;
using Beltelio;

public class ShopPurchaseGoldScene : SceneRoot, IDisplayCoinAndGoldScene
{
	[SerializeField] protected NumberImage currentGoldNumber;
    [SerializeField] protected NumberImage currentCoinNumber;

    [SerializeField]
    private UIAtlas _campaignAtlas;
    private BannerLargeData _bannerData;

    /// <summary>
    /// This is the gold granted per rewarded video, read in InitAsync from master data and shown in
    /// the ad dialogs. It is 0 when no master row exists.
    /// </summary>
    private int _adVideoRewardAmount;

    [SerializeField] private PurchaseGoldList _goldList;

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// as the scene file wired: the links to the three agreement texts
		WireTaps("OnTapShowASCT", "OnTapShowASF", "OnTapShowTOS");
	}

	public void UpdateGoldDisplay ()
	{
        if (currentGoldNumber != null)
        {
            currentGoldNumber.SetNumber(MyUserData.Instance.gold);
        }
	}

    public void UpdateCoinDisplay()
    {
        if (currentCoinNumber != null)
        {
            currentCoinNumber.SetNumber(MyUserData.Instance.coin);
        }
    }

    public override BgmId bgmId
    {
        get { return BgmId.Shop; }
    }

	public override void InitAsync (System.Action onComplete)
	{
        var adVideo = MasterDataManager.GetAdVideoRewardByType(AdVideoRewardType.PokeG);
        _adVideoRewardAmount = (adVideo != null) ? adVideo.amount : 0;

        var task = new Task<object>();

        _bannerData = null;
        // The campaign banner is skipped entirely when isAppleGuard is set, and then no atlas load
        // is queued.
        if (!ApplicationLogic.Instance.isAppleGuard)
        {
            _bannerData = MasterDataManager.GetGoldCampaignBanner();
        }
        if (_bannerData != null)
		{
            task.Add(delegate (Task<object>.Callbacks callbacks, object lastResult)
			{
                var assetInfo = AssetInfo.FromShopTopBanner(_bannerData);

                // A failed atlas load still finishes the step with success. The banner is dropped
                // by clearing _bannerData, so OnGetStoreItems later passes null instead of the
                // whole screen failing.
                GetContext().BeginLoad<UIAtlas>(assetInfo.AssetBundleName, assetInfo.AssetName).ContinueWith(op =>
                    {
                        if (op.Result != null)
                        {
                            _campaignAtlas.replacement = op.Result;
                            callbacks.onFinish(Metadata.CreateSuccess());
                        }
                        else
                        {
                            _bannerData = null;
                            callbacks.onFinish(Metadata.CreateSuccess());
                        }
                    }
                );
                
			});
		}
        // On failure this step finishes with the error metadata, so a failed gold information
        // request shows up in task.LastMetadata.
        task.Add(delegate (Task<object>.Callbacks callbacks, object lastResult)
        {
            MarketServiceGenerated.New().GoldInformation(false,
                (int havingAmount, int free, int paid) =>
                {
                    callbacks.onFinish(Metadata.CreateSuccess());
                },
                (Metadata metadata) =>
                {
                    callbacks.onFinish(metadata);
                });
        }); 
		// Both branches let loading complete. On success the totals are drawn and
		// OnYesAgreements(true) starts the market set-up without opening the agreement window. On
		// failure the error is handled after base.InitAsync.
		task.OnFinish(delegate
		{
            if (task.LastMetadata.isSuccess)
            {
                UpdateCurrentMoneys();
                OnYesAgreements(true);
                base.InitAsync(onComplete);
            }
            else
            {
                base.InitAsync(onComplete);
                Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(task.LastMetadata);
            }
		});
		task.Start();
	}

	private void ShowConfirmAgreements ()
	{
        Beltelio.Singleton<SceneManager>.Instance.AddScene<PurchaseAgreementWindow>(null,
			new PurchaseAgreementWindow.Parameter {
                onYes = OnYesAgreements,
                onNo = OnNoAgreements
			}, false);
	}

	private void OnYesAgreements (bool neverConfim)
	{
        OnSucceededSendAgreement ();
	}

	private void OnNoAgreements ()
	{
        Beltelio.Singleton<SceneManager>.Instance.BackScene ();
	}

	private void OnSucceededSendAgreement ()
	{
		// Release and ReleaseEvents come before the += lines below, which add each handler once
		// per call. A second call depends on those two to drop the handlers from the first.
		MarketManager.Release ();
        _goldList.ReleaseEvents();

		MarketManager.Initialize ();
		MarketManager.onErrorPlatformAPI += OnErrorStoreAPI;
		MarketManager.onErrorGameAPI += Beltelio.Singleton<SystemMessageManager>.Instance.HandleError;
		MarketManager.onGetStoreItems += OnGetStoreItems;
		MarketManager.onErrorGetStoreItems += OnErrorGetStoreItems;
		MarketManager.onPurchased += OnPurchased;
		MarketManager.onRestored += OnRestore;
        _goldList.onRequestBuying += OnRequestBuying;
        _goldList.onAdVideoBannerClick += OnAdVideoBannerClick;

        // This is requested only after every handler is attached, so the result or error reaches
        // OnGetStoreItems or OnErrorGetStoreItems.
        MarketManager.GetStoreItem ();
	}
		
	public override void Format ()
	{
        // Tear-down mirrors OnSucceededSendAgreement: the market and the list events are released
        // and the list is emptied before base.Format.
        _bannerData = null;

		MarketManager.Release ();
        _goldList.Clear();
        _goldList.ReleaseEvents();

		base.Format ();
	}

	private void UpdateCurrentMoneys ()
	{
		UpdateGoldDisplay ();
        UpdateCoinDisplay();
	}

    private void OnGetStoreItems(List<MarketItemLargeData> items)
	{
		// With no items the not-found dialog opens, and FinishTransactions is not called.
		if (items == null || items.Count == 0) 
		{
			ShopPurchaseGoldProcess.PopupItemNotFound ();
			return;
		}

        // _bannerData may be null here if the banner was skipped or its atlas failed to load.
        _goldList.SetBannerData(_bannerData, OnCampainBannerClick);
        _goldList.RefreshList (items);

		MarketManager.FinishTransactions ();
	}

    private void OnErrorGetStoreItems(string errorMessage)
	{
		Debug.LogError (errorMessage);

		ShopPurchaseGoldProcess.PopupErrorGetStoreItems ();
	}

	private void OnErrorStoreAPI (string errorMessage)
	{
		Debug.LogError (errorMessage);

		// The store error is reported to the server with the user id. Both callbacks are empty, so
		// the report's outcome changes nothing here.
		ErrorServiceGenerated.New().Report("error store api", null, errorMessage, null, null, MyUserData.Instance.id, delegate () {}, delegate (Metadata metadata) {});
		
		ShopPurchaseGoldProcess.PopupErrorStoreApi ();
	}

    private void OnRequestBuying(MarketItemLargeData target)
	{
        MarketManager.RequestPurchase (target);
	}

    /// <summary>
    /// The displayed totals come from MyUserData, not from afterGold. A non-empty overflowMessage
    /// replaces the standard success text; null or "" gives shop_purchase_succeeded.
    /// </summary>
    private void OnPurchased(int afterGold, string overflowMessage)
	{
		Debug.Log ("accomplished.");
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.Purchase);
        UpdateCurrentMoneys();

        var message = string.IsNullOrEmpty(overflowMessage) ?
            Localization.instance.Get("shop_purchase_succeeded") : overflowMessage;
        ShopPurchaseGoldProcess.PopupPurchased(message);
	}

	private void OnRestore (bool isRestored)
	{
		Debug.Log ("OnRestore." + isRestored);

		// Only a successful restore counts as a purchase. It goes through OnPurchased with the
		// current gold and a null message, so the standard success text appears.
		if (isRestored) 
		{
			UpdateCurrentMoneys();
            OnPurchased(MyUserData.Instance.gold, null);
		}
	}

	private void OnTapShowASCT ()
	{
		ChangeLongTextScene ("shop_user_agreement_asct", AssetInfo.GetSpecifiedCommercialTransactionsText());
	}

	private void OnTapShowASF ()
	{
		ChangeLongTextScene ("shop_user_agreement_asf", AssetInfo.GetPaymentServicesActText());
	}

	private void OnTapShowTOS ()
	{
		ChangeLongTextScene ("shop_user_agreement_tos", AssetInfo.GetUserAgreementText());
	}

	/// <summary>
	/// The long text scene gets this scene, the gold shop header, the localized title, and the text
	/// asset's bundle and name.
	/// </summary>
	private void ChangeLongTextScene (string titleKey, AssetInfo assetInfo)
	{
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<LongTextScene> (new LongTextScene.Param (
			this, Localization.instance.Get ("header_shop_gold"),
			Localization.instance.Get (titleKey), assetInfo.AssetBundleName, assetInfo.AssetName), true);
	}

    private void OnCampainBannerClick(BannerLargeData bannerData)
    {
        // A null banner opens nothing.
        if (bannerData != null)
        {
            OpenLink(bannerData.link);
        }
    }

	// ナビゲーションの戻るボタン
	public override void OnGlobalNaviBack ()
	{
        Beltelio.Singleton<SceneManager>.Instance.BackScene ();
	}

	protected override CommonScene.NaviType GetNaviType ()
	{
        return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab ()
	{
		return CommonScene.NaviTab.Town;
	}

	protected override FooterParam GetFooterParam ()
	{
		return new FooterParam (CommonScene.FooterType.Empty);
	}

	public override string GetHeader ()
	{
		return Localization.instance.Get ("header_shop_gold");
	}

	public override CommonScene.HeaderType GetHeaderType ()
	{
		return CommonScene.HeaderType.Title;
	}

	public override SpriteNameUtil.ColorType GetSystemMessageDialogColor ()
	{
		return SpriteNameUtil.ColorType.Blue;
	}

    private void OnAdVideoBannerClick()
    {
        // Unavailable videos are ignored without a message. The confirm dialog shows the reward
        // amount and, in its note, the current gold; only its yes button starts PlayAdVideo.
        if (!IsAdVideoAvailable())
            return;
        var message = string.Format(Localization.instance.Get("ad_video_pokeg_confirm_message"), _adVideoRewardAmount);
        DialogWindow.Open(
            Localization.instance.Get("ad_video_play_confirm_title"),
            message,
            new Button.ButtonParams(Button.CommonButtonSpriteName.NoBlue, null, SeId.Cancel),
            new Button.ButtonParams(Button.CommonButtonSpriteName.YesBlue, PlayAdVideo, SeId.OK),
            null, true, string.Format(Localization.instance.Get("ad_video_pokeg_confirm_note"), MyUserData.Instance.gold), SpriteNameUtil.ColorType.Blue);
    }

    private void PlayAdVideo()
    {
        AdVideoServiceGenerated.New().Play(AdVideoRewardType.PokeG, OnAdVideoFinished, OnAdVideoFailed);
    }

    /// <summary>
    /// On success the gold number and the video banner are refreshed. A dialog then offers to close
    /// or to go to the gold gacha top scene.
    /// </summary>
    private void OnAdVideoFinished()
    {
        UpdateGoldDisplay();
        UpdateVideoAdBanner();

        var title = Localization.instance.Get("ad_video_received_reward_title");
        var message = string.Format(Localization.instance.Get("ad_video_pokeg_reveived_message"), _adVideoRewardAmount);
        var leftButton = new Button.ButtonParams(Button.CommonButtonSpriteName.CloseBlue);
        var rightButton = new Button.ButtonParams(Button.CommonButtonSpriteName.GaraponBlue, () =>
        {
            Beltelio.Singleton<SceneManager>.Instance.ChangeScene<GachaTopScene>(GachaGroupData.GachaType.Gold, true);
        });
        var note = string.Format(Localization.instance.Get("ad_video_pokeg_received_note"), MyUserData.Instance.gold);
        DialogWindow.Open(title, message, leftButton, rightButton, null, false, note, SpriteNameUtil.ColorType.Blue);

    }

    /// <summary>
    /// A failed video only logs; no dialog opens and the displays stay as they were.
    /// </summary>
    private void OnAdVideoFailed(bool isClientError)
    {
        Debug.LogFormat("播放失敗 isClientError: {0}", isClientError);
    }

    private bool IsAdVideoAvailable()
    {
        var adVideo = MyUserData.Instance.GetUserAdVideo(AdVideoRewardType.PokeG);
        // A missing user ad video record counts as unavailable.
        return (adVideo != null && adVideo.IsAvailable());
    }
    private void UpdateVideoAdBanner()
    {
        _goldList.UpdateAdVideoBanner();

    }
}
