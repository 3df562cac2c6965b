/*
 * Runs the gold purchase window. Init resets the agreement panel positions, reads the ad video
 * reward amount and calls Setup, which picks an optional campaign banner, rebuilds the
 * MarketManager event wiring and asks the store for items. InitAsync loads the banner atlas and
 * the held gold before finishing the base init, and OnGetStoreItems fills the list when the store
 * answers. A purchase goes from the list to MarketManager.RequestPurchase. Success, restore and
 * store errors all store an action in _onClose and call Close, so their popup appears only after
 * OnClose runs. The agreement texts and the ad video offer are opened from the same window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Service;
using Obtero.Assets;

/// <summary>
/// Name: 課金ショップ(ゴールド購入)
/// Desc: ストアから購入可能なゴールドアイテム一覧を表示し、購入・利用規約表示・動画広告の処理を行う。
/// </summary>
public partial class ShopPurchaseGoldWindow : WindowSceneRoot, IDisplayCoinAndGoldScene
{
    /// <summary>
    /// Shows MyUserData gold; UpdateGoldDisplay skips it when it is not assigned, and
    /// currentCoinNumber below is handled the same way for coins.
    /// </summary>
    [SerializeField]
    protected NumberImage currentGoldNumber;

    [SerializeField]
    protected NumberImage currentCoinNumber;

    /// <summary>
    /// Draws the store items and the banner and raises onRequestBuying and onAdVideoBannerClick;
    /// Setup subscribes to both, and Setup and Format call ReleaseEvents on it.
    /// </summary>
    [SerializeField]
    private PurchaseGoldList _goldList;

    [SerializeField]
    private LongTextView _agreementView;

    /// <summary>
    /// Trades places with popObject: the one on show sits at the origin and the hidden one is
    /// parked at _popObjectOutPosition.
    /// </summary>
    [SerializeField]
    private PopObject _agreementPopObject;

    /// <summary>
    /// Turned on only when the store returns a null or empty item list.
    /// </summary>
    [SerializeField]
    private GameObject _noItemRoot;

    // ◆バナーを表示しつつゴールドリストを表示する時はこれを使う
    [SerializeField]
    private UIAtlas _campaignAtlas;

    // ◆バナーとして表示する情報
    private BannerLargeData _bannerData;

    // ◆起動パラメータで指定した「購入完了コールバック」
    private Action _onPurchaseComplete;

    // ◆シーンを閉じる直前に行う処理
    private Action _onClose;

    /// <summary>
    /// Reward amount from the PokeG ad video master row, or 0 when there is none; it goes into both
    /// the confirm message and the received message.
    /// </summary>
    private int _adVideoRewardAmount;

    /// <summary>
    /// Local position a hidden panel is moved to, so it sits apart from the panel at the origin.
    /// </summary>
    private static readonly Vector3 _popObjectOutPosition = new Vector3(1000f, 0f, 0f);

    // ◆起動パラメータ
    /// <summary>
    /// ゴールド購入画面の起動用パラメータ。
    /// </summary>
    public class Param
    {
        /// <summary>
        /// ゴールド購入が成功した時に、その購入を命令したところにコールバックする必要がある場合
        /// そのコールバック
        /// </summary>
        public Action onPurchaseComplete;
    }

    // ◆Initialization

    /// <summary>
    /// 有効なバナーの画像と、所持ゴールド情報をロードする。
    /// バナーのアセットロードに失敗してもバナーを無効にして続行する。
    /// </summary>
    // >override Scene
    public override void InitAsync(Action onComplete)
    {
        // Collects the load steps; task.Start at the end runs them, and OnFinish judges the
        // outcome through LastMetadata.
        Task<object> task = new Task<object>();

        // ■有効なバナーがある場合…バナー画像のロード
        if (_bannerData != null)
        {
            // Only added when Setup picked a banner, so with no banner the task has just the gold
            // step.
            task.Add((callbacks, lastResult) =>
            {
                AssetInfo assetInfo = AssetInfo.FromShopTopBanner(_bannerData);
                this.GetContext().BeginLoad<UIAtlas>(assetInfo.AssetBundleName, assetInfo.AssetName)
                    .ContinueWith(op =>
                    {
                        // A null atlas is not treated as an error: the banner is dropped and the
                        // step still reports success, so init goes on and the list later gets no
                        // banner.
                        if (op.Result != null)
                        {
                            // Puts the loaded atlas in as the replacement of _campaignAtlas, so
                            // sprites drawn through it come from the banner.
                            _campaignAtlas.replacement = op.Result;
                            callbacks.onFinish(Metadata.CreateSuccess());
                        }
                        else
                        {
                            // ◆バナー画像のロードに失敗したら無効にしておく
                            _bannerData = null;
                            callbacks.onFinish(Metadata.CreateSuccess());
                        }
                    });
            });
        }

        // ■所持ゴールド情報の取得
        task.Add((callbacks, lastResult) =>
        {
            // The amounts handed back are ignored; only success or failure decides this step.
            MarketServiceGenerated.New().GoldInformation(false, (havingAmount, free, paid) =>
                {
                    callbacks.onFinish(Metadata.CreateSuccess());
                },
                (metadata) =>
                {
                    // Passes the error metadata on as the step result, which OnFinish checks.
                    callbacks.onFinish(metadata);
                }
            );
        });

        task.OnFinish(() =>
        {
            // Currency numbers are refreshed only on success. On failure the base init still
            // completes so the window opens, and the error is then handed to SystemMessageManager.
            if (task.LastMetadata.isSuccess)
            {
                // ◆通貨更新UIの反映
                UpdateCoinDisplay();
                UpdateGoldDisplay();

                // Base init is called last, so onComplete is reached after the coin and gold
                // numbers are set.
                base.InitAsync(onComplete);
            }
            else
            {
                base.InitAsync(onComplete);
                SystemMessageManager.Instance.HandleError(task.LastMetadata);
            }
        });

        task.Start();
    }

    /// <summary>
    /// Order matters: the old MarketManager session is released and the list's handlers dropped
    /// before Initialize and the new subscriptions, so a repeated Setup starts clean. GetStoreItem
    /// is called last, after OnGetStoreItems and the error handlers are attached.
    /// </summary>
    private void Setup()
    {
        // ■バナー表示設定と表示するバナー情報の取得
        _bannerData = null;
        // With isAppleGuard set no campaign banner is used, so InitAsync skips the atlas load and
        // the list gets null banner data.
        if (!ApplicationLogic.Instance.isAppleGuard)
        {
            _bannerData = MasterDataManager.GetGoldCampaignBanner();
        }

        // ◆ストアのアイテムを取得する。
        MarketManager.Release();

        _goldList.ReleaseEvents();
        MarketManager.Initialize();
        MarketManager.onErrorPlatformAPI += OnErrorStoreAPI;
        // Game API errors go straight to the shared error handler, while platform errors go to
        // OnErrorStoreAPI, which also reports them and closes the window.
        MarketManager.onErrorGameAPI += SystemMessageManager.Instance.HandleError;
        MarketManager.onGetStoreItems += OnGetStoreItems;
        MarketManager.onErrorGetStoreItems += OnErrorGetStoreItems;
        MarketManager.onPurchased += OnPurchased;
        MarketManager.onRestored += OnRestore;
        _goldList.onRequestBuying += OnRequestBuying;
        _goldList.onAdVideoBannerClick += OnAdVideoBannerClick;

        MarketManager.GetStoreItem();
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the links to the three agreement texts, the agreement's close button and the window's close button
        WireTaps("OnTapShowASCT", "OnTapShowASF", "OnTapShowTOS", "OnTapAgreementClose", "OnTapClose");
    }

    public override void Init()
    {
        base.Init();

        // Clears any close action left from an earlier open, so a plain close shows no popup.
        _onClose = null;

        // ◆利用規約表示用UIアニメーションの初期設定
        popObject.transform.localPosition = Vector3.zero;
        // Starts with the main panel at the origin and the agreement panel moved out.
        _agreementPopObject.transform.localPosition = _popObjectOutPosition;

        AdVideoRewardData reward = MasterDataManager.GetAdVideoRewardByType(AdVideoRewardType.PokeG);
        _adVideoRewardAmount = (reward != null) ? reward.amount : 0;

        Setup();
    }

    /// <summary>
    /// A null param or one of another type leaves _onPurchaseComplete unchanged.
    /// </summary>
    public override void InitWithParam(object sceneParam)
    {
        // ◆念の為Base
        base.InitWithParam(sceneParam);

        // ◆起動Param
        Param param = sceneParam as Param;
        if (param != null)
        {
            // ◆メンバ変数へ
            _onPurchaseComplete = param.onPurchaseComplete;
        }
    }

    /// <summary>
    /// Undoes what Setup built: releases MarketManager, empties the list and drops its events
    /// before the base format.
    /// </summary>
    public override void Format()
    {
        // ◆バナー情報は破棄
        _bannerData = null;

        MarketManager.Release();
        _goldList.Clear();
        _goldList.ReleaseEvents();

        base.Format();
    }
    public override void OnDestroy()
    {
        // ◆メンバ変数へのコールバック登録を破棄
        if (_onPurchaseComplete != null)
        {
            _onPurchaseComplete = null;
        }
        base.OnDestroy();
    }

    // ◆ストアから取得した結果を表示

    /// <summary>
    /// 購入可能ゴールドアイテム一覧を表示。
    /// </summary>
    private void OnGetStoreItems(List<MarketItemLargeData> items)
    {
        // ■アイテムを持っていない場合
        if (items == null || items.Count == 0)
        {
            // ○「所持アイテムなし」の表示
            _noItemRoot.SetActive(true);
            // Returns before FinishTransactions, so pending transactions are finished only when
            // items were listed.
            return;
        }

        _noItemRoot.SetActive(false);

        // ■購入可能ゴールドアイテム一覧を作る。
        _goldList.SetBannerData(_bannerData, OnCampainBannerClick);
        // _bannerData is null here when no banner applies or its atlas failed to load; taps on the
        // banner go to OnCampainBannerClick.
        _goldList.RefreshList(items);

        // ■未完了のトランザクションを終了させる
        MarketManager.FinishTransactions();
    }

    /// <summary>
    /// Any earlier _onClose is replaced, so only the error popup follows this close.
    /// </summary>
    private void OnErrorGetStoreItems(string errorMessage)
    {
        Debug.LogError(errorMessage);

        // ◆閉じる時の演出後にポップアップを表示するのでコールバック登録する。
        _onClose = () =>
        {
            ShopPurchaseGoldProcess.PopupErrorGetStoreItems();
        };
        Close();
    }

    /// <summary>
    /// Besides logging, reports the error with the user id; both report callbacks are empty, so the
    /// report's result does not change the flow.
    /// </summary>
    private void OnErrorStoreAPI(string errorMessage)
    {
        Debug.LogError(errorMessage);

        // Store APIに失敗した原因をエラー報告する
        ErrorServiceGenerated.New().Report("error store api", null, errorMessage, null, null, MyUserData.Instance.id,
            () =>
            {
            },
            (Metadata metadata) =>
            {
            });

        // ◆閉じる時の演出後にポップアップを表示するのでコールバック登録する。
        _onClose = () =>
        {
            ShopPurchaseGoldProcess.PopupErrorStoreApi();
        };
        Close();
    }

    // ◆EventCallback

    /// <summary>
    /// [アイテムボタンタップ時]
    /// ストアへアイテムの購入をリクエストする。
    /// </summary>
    private void OnRequestBuying(MarketItemLargeData target)
    {
        // The outcome arrives later through the onPurchased, onRestored or error events wired in
        // Setup.
        MarketManager.RequestPurchase(target);
    }

    /// <summary>
    /// [ストア購入成功時]
    /// 通貨表示を更新して画面を閉じ、閉じた後に完了ポップアップを出す
    /// </summary>
    /// <param name="afterGold">購入後のゴールド</param>
    /// <param name="overflowMessage">上限超過時のメッセージ</param>
    private void OnPurchased(int afterGold, string overflowMessage)
    {
        // afterGold is not read; the display uses MyUserData.Instance.gold. A non-empty
        // overflowMessage replaces the standard success text in the popup.
        Debug.Log("accomplished.");

        SoundManager.Instance.PlaySE(SeId.Purchase);

        // ◆通貨更新UIの反映
        UpdateGoldDisplay();

        // ◆閉じる時の演出後にポップアップを表示するのでコールバック登録する。
        _onClose = () =>
        {
			// ポップアップを生成する
			string message = string.IsNullOrEmpty( overflowMessage )
							 ? Localization.instance.Get( "shop_purchase_succeeded" )
							 : overflowMessage;

			// The popup's callback runs _onPurchaseComplete once and then clears it, so a later
			// purchase in the same window does not call it again.
			ShopPurchaseGoldProcess.PopupPurchased(
				message,
				() =>
				{
					// 購入完了時のコールバック
					if (_onPurchaseComplete != null)
					{
						_onPurchaseComplete();
						_onPurchaseComplete = null;
					}
				});
        };

        Close();
    }

    private void OnRestore(bool isRestored)
    {
        // A false result is only logged. On true the normal purchase path runs with the current
        // gold and no overflow message, so the standard success text is shown.
        Debug.Log("OnRestore." + isRestored);

        // ■購入を復元した場合…通常と同じ処理を流す
        if ( isRestored )
        {
            // ◆通貨更新UIの反映
            UpdateGoldDisplay();

            // ◆購入成功時と同じ処理を流す
            OnPurchased( MyUserData.Instance.gold, null );
        }
    }

    #region IDisplayCoinAndGoldScene

    public void UpdateGoldDisplay()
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

    #endregion

    // ◆各PopUp制御

    private void ShowAgreement()
    {
        // Runs once popObject has popped down: it moves that panel out, brings the agreement panel
        // to the origin and pops it up.
        popObject.transform.localPosition = _popObjectOutPosition;
        _agreementPopObject.transform.localPosition = Vector3.zero;
        _agreementPopObject.PopUp();
    }

    #region EventCallback

    private void OnTapShowASCT()
    {
        ShowAgreementPop("shop_user_agreement_asct", AssetInfo.GetSpecifiedCommercialTransactionsText());
    }

    private void OnTapShowASF()
    {
        ShowAgreementPop("shop_user_agreement_asf", AssetInfo.GetPaymentServicesActText());
    }

    private void OnTapShowTOS()
    {
        ShowAgreementPop("shop_user_agreement_tos", AssetInfo.GetUserAgreementText());
    }

    #endregion
    
    private void ShowAgreementPop(string titleKey, AssetInfo assetInfo)
    {
        // Starts the agreement text load from the given asset, then pops the main panel down, and
        // ShowAgreement runs when that finishes.
        _agreementView.LoadAssetSetup(Localization.instance.Get(titleKey), assetInfo.AssetBundleName, assetInfo.AssetName);

        // ◆利用規約を表示
        popObject.PopDown(ShowAgreement);
    }
    private void OnTapAgreementClose()
    {
        // The reverse of ShowAgreement: once the agreement panel has popped down, the main panel
        // returns to the origin and pops up again.
        _agreementPopObject.PopDown(() =>
        {
            popObject.transform.localPosition = Vector3.zero;
            _agreementPopObject.transform.localPosition = _popObjectOutPosition;
            popObject.PopUp();
        });
    }

    // ◆バナーボタンがタップされた時
    private void OnCampainBannerClick(BannerLargeData bannerData)
    {
        if (bannerData != null)
        {
            OpenLink(bannerData.link);
        }
    }

    // ◆閉じる演出を起動するのみ
    private void OnTapClose()
    {
        Close();
    }

    /// <summary>
    /// Runs the queued close action once, after the base close, and then clears it; this is how
    /// purchase and error popups appear after the window has closed.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();

        // ◆演出終了後にコールバック
        if (_onClose != null)
        {
            _onClose();
            _onClose = null;
        }
    }

    /// <summary>
    /// Back handling closes through the same path as the close button and always reports the close
    /// as handled.
    /// </summary>
    public override bool TryClose()
    {
        OnTapClose();
        return true;
    }

    #region AdVideo 動画広告
    private void OnAdVideoBannerClick()
    {
        // Does nothing unless the user's PokeG ad video entry exists and reports itself available.
        if (!IsAdVideoAvailable())
        {
            return;
        }

        // The window closes before the confirm dialog opens; _onClose is not set here, so OnClose
        // runs no queued action.
        Close();

        // The No button only plays the cancel sound, and Yes runs PlayAdVideo. The message carries
        // the reward amount and the note carries the current gold.
        DialogWindow.Open(
            Localization.instance.Get("ad_video_play_confirm_title"),
            string.Format(
                Localization.instance.Get("ad_video_pokeg_confirm_message"),
                _adVideoRewardAmount
            ),
            new Button.ButtonParams(Button.CommonButtonSpriteName.NoBlue, null, SeId.Cancel),
            new Button.ButtonParams(Button.CommonButtonSpriteName.YesBlue, PlayAdVideo, SeId.OK),
            null,
            true,
            string.Format(
                Localization.instance.Get("ad_video_pokeg_confirm_note"),
                MyUserData.Instance.gold
            ),
            SpriteNameUtil.ColorType.Blue
        );
    }
    
    private void PlayAdVideo()
    {
        AdVideoServiceGenerated.New().Play(AdVideoRewardType.PokeG, OnAdVideoFinished, OnAdVideoFailed);
    }
    
    private void OnAdVideoFinished()
    {
        // Refreshes the currency display first, then shows the received dialog, whose OK button
        // fires _onPurchaseComplete once and clears it, as a purchase does.
        ShopPurchaseGoldProcess.UpdateCurrencyDisplay();

        string title = Localization.instance.Get("ad_video_received_reward_title");
        string message = string.Format(
            Localization.instance.Get("ad_video_pokeg_reveived_message"),
            _adVideoRewardAmount
        );
        Button.ButtonParams okButtonParams = new Button.ButtonParams(
            Button.CommonButtonSpriteName.Ok + SpriteNameUtil.GetColorSuffix(SpriteNameUtil.ColorType.Blue),
            () => {
                // 購入完了時のコールバック
                if (_onPurchaseComplete != null)
                {
                    _onPurchaseComplete();
                    _onPurchaseComplete = null;
                }
            }
        );
        string note = string.Format(
            Localization.instance.Get("ad_video_pokeg_received_note"),
            MyUserData.Instance.gold
        );

        DialogWindow.Open(title, message, okButtonParams, null, null, false, note, SpriteNameUtil.ColorType.Blue);
    }
    
    private void OnAdVideoFailed(bool isClientError)
    {
        // A failed play is only logged, whether the error is on the client or not.
        Debug.LogFormat("播放失敗 isClientError: {0}", isClientError);
    }
    
    private static bool IsAdVideoAvailable()
    {
        var userAdVideoData = MyUserData.Instance.GetUserAdVideo(AdVideoRewardType.PokeG);
        return (userAdVideoData != null && userAdVideoData.IsAvailable());
    }
    #endregion
}
