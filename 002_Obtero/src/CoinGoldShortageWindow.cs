/*
 * A dialog shown when the user is short of coins or gold. It can offer two reward routes: a PokeG
 * ad video banner and a CAR rewarded-video banner. Open packs its arguments into a WindowParam,
 * holds the window shield and adds the scene. InitWithParam then decides which banners show and
 * fills in the remaining daily view count. Tapping the ad video banner closes this window and
 * opens a confirmation dialog; its Yes plays the video, and OnRewardReceived reports the result
 * and runs the caller's callback. The CAR banner plays a video through the ad API and, on success,
 * requests the reward from the server and updates the remaining count.
 */
using UnityEngine;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Service;

public class CoinGoldShortageWindow : DialogWindow
{
    #region WindowParams

    /// <summary>
    /// Adds two things to the base dialog parameters: the reward callback and whether to offer the
    /// ad video banner at all.
    /// </summary>
    public class WindowParam : DialogWindowParams
    {
        public System.Action onReceivedAdVideoReward;
        public bool isShowAdVideoBanner;
    }

    #endregion

    #region UnityField
    /// <summary>
    /// CARのバナー
    /// </summary>
    [SerializeField]
    private GameObject _carBannerRoot;

    //AppDriverのバナー
    [SerializeField]
    private GameObject _appDriverBannerRoot;

    [SerializeField]
    private UITable _bannersTable;

    //CARのバナー（広告）
    [SerializeField]
    private GameObject _adMask1;
    [SerializeField]
    private GameObject _adMask2;
    [SerializeField]
    private UILabel _adCount1;
    [SerializeField]
    private UILabel _adCount2;

    private int AdCount;

    [SerializeField]
    private Button _adVideoBanner;

    #endregion

    #region Fields

    /// <summary>
    /// Set in InitWithParam only when the banner is shown. OnAdVideoBannerClick returns early while
    /// it is false.
    /// </summary>
    private bool _isAdVideoAvailable;

    /// <summary>
    /// Set just before the window closes for the ad video flow, so Format keeps the reward callback
    /// for the dialogs opened afterwards. It is reset to false in each InitWithParam that shows the
    /// banner.
    /// </summary>
    private bool _isFormatLater;

    /// <summary>
    /// The PokeG reward amount from master data, or 0 when no record exists. It appears in the
    /// confirm and received messages.
    /// </summary>
    private int _adVideoRewardAmount;

    /// <summary>
    /// The caller's callback. It runs once, from the OK button of the reward-received dialog, and
    /// is then cleared. It is also cleared by No, and by Format unless _isFormatLater is set.
    /// </summary>
    private System.Action _onReceivedAdVideoReward;

    private bool _isShowAdVideoBanner;

    private SpriteNameUtil.ColorType _colorType;

    #endregion

    /// <summary>
    /// 窓開く
    /// </summary>
    public static void Open(
        string title,
        string body,
        Button.ButtonParams buttonParams1 = null,
        Button.ButtonParams buttonParams2 = null,
        DialogWindowParamsBase.OnCloseComplete onCloseComplete = null,
        System.Action onReceivedAdVideoReward = null,
        bool isDelayButtonEvent = false,
        string note = null,
        SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default,
        bool isShowAdVideoBanner = false)
    {
        var winParam = new WindowParam();
        winParam.title = title;
        winParam.body = body;
        winParam.buttonParams1 = buttonParams1;
        winParam.buttonParams2 = buttonParams2;
        winParam.onCloseComplete = onCloseComplete;
        winParam.onReceivedAdVideoReward = onReceivedAdVideoReward;
        winParam.isDelayButtonEvent = isDelayButtonEvent;
        winParam.note = note;
        winParam.colorType = colorType;
        winParam.isShowAdVideoBanner = isShowAdVideoBanner;

        ShieldManager.Instance.PersistWindowShield();
        SceneManager.Instance.AddScene<CoinGoldShortageWindow>(null, winParam);
    }

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired: the CAR and ad video banners
        WireTaps(new GameObject[] { _carBannerRoot, _adVideoBanner.gameObject }, new string[] { "OnCARBannerTap", "OnAdVideoBannerClick" });
    }

    public override void InitWithParam(object sceneParams)
    {
        var param = (WindowParam)sceneParams;

        _onReceivedAdVideoReward = param.onReceivedAdVideoReward;
        _colorType = param.colorType;
        // The caller's request counts only when the ad video game function is enabled. For
        // example, isShowAdVideoBanner true with the function disabled hides the banner.
        _isShowAdVideoBanner = param.isShowAdVideoBanner && ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Ad_Video);

        _adVideoBanner.gameObject.SetActive(_isShowAdVideoBanner);

        if (_isShowAdVideoBanner)
        {
            UserAdVideoData userAdVideoData = MyUserData.Instance.GetUserAdVideo(AdVideoRewardType.PokeG);
            // A null record means unavailable. The banner is then shown disabled with the off
            // sprite rather than hidden.
            _isAdVideoAvailable = userAdVideoData != null && userAdVideoData.IsAvailable();
            string adBannerSpriteName = _isAdVideoAvailable ? "banner_pokeg_on" : "banner_pokeg_off";
            _adVideoBanner.IsEnabled = _isAdVideoAvailable;
            _adVideoBanner.UpdateButtonSprite(adBannerSpriteName);
            // Reset here so that Format clears the reward callback again unless the banner is
            // tapped.
            _isFormatLater = false;

            AdVideoRewardData adVideoRewardData = MasterDataManager.GetAdVideoRewardByType(AdVideoRewardType.PokeG);
            _adVideoRewardAmount = (adVideoRewardData != null) ? adVideoRewardData.amount : 0;
        }

        bool isBeginner = MyUserData.Instance.isBeginner;
        
        // The CAR banner needs both a positive remaining count and IsUserShownCAR. A count of 0
        // hides it whatever the other check says.
        if (MyUserData.Instance.GetAdCount > 0)
        {
            _carBannerRoot.SetActive(ExternalRewardManager.IsUserShownCAR());
            
        }
        else
        {
            _carBannerRoot.SetActive(false);
            
        }
        _appDriverBannerRoot.SetActive(false);

        // The remaining count is written even when the CAR banner is hidden, and both masks start
        // hidden.
        _adCount1.text = MyUserData.Instance.GetAdCount.ToString();
        _adMask1.SetActive(false);

        _adMask2.SetActive(false);

        // Runs after every SetActive call so the table lays out only the banners left visible.
        _bannersTable.Reposition();
        
        base.InitWithParam(sceneParams);
    }

    private void OnCARBannerTap()
    {
        // Re-checks the condition used to show the banner, so a tap does nothing once the user no
        // longer qualifies.
        if (!ExternalRewardManager.IsUserShownCAR())
        {
            return;
        }
        Debug.Log("Open CAR Wall");
        GalleTec.Utilities.DebugLog("CoinGoldShortageWindow.OpenWall");
        // The result arrives in OnAdCallBack.
        GalleTec.ADAPI.ShowVideoAd("ca-app-pub-0000000000000000/0000000000", OnAdCallBack, GalleTec.ADAPI.CallbackType.CoinGoldShortageWindow);
        
    }

    private void OnAppDriverBannerTap()
    {
        if (ExternalRewardManager.IsUserShownAppDriver())
        {
            Debug.Log("Open AppDriver Wall");
            GalleTec.Utilities.DebugLog("CoinGoldShortageWindow.OpenAppDriverWall");
            GalleTec.ADAPI.ShowVideoAd("ca-app-pub-0000000000000000/0000000000", OnAdCallBack, GalleTec.ADAPI.CallbackType.CoinGoldShortageWindow);
        }
    }

    private void OnAdCallBack(bool isSuccess, object userdata)
    {
        if (isSuccess)
        {
            GalleTec.Utilities.DebugLog("Show AdVideo Success");
            // After a successful view, one reward is requested from the server. Success goes to
            // OnSuccessSendReward with the server message and today's remaining views; failure
            // opens a generic reward-failure dialog.
            AdServiceGenerated.New().SendReward(1, OnSuccessSendReward,
                meta =>
                {
                    DialogWindow.Open(Localization.instance.Get("reward_fail_title"), Localization.instance.Get("reward_fail_message"));
                });
        }
        else
        {
            // On failure only the error text is checked, and both branches just log with no
            // dialog. The text "Ad Close" means the user closed the ad.
            string error = GalleTec.ADAPI.GetVideoAdRewardInfo().error;

            if (error == "Ad Close")
            {
                //ADの機能でボタンでClose
                GalleTec.Utilities.DebugLog("Close Ad By MySelf");
                
            }
            else
            {
                GalleTec.Utilities.DebugLog("Show AdVideo failed");
            }
        }
    }

    private void OnSuccessSendReward(string message, int todayRemainingTimes)
    {
        //ミニアド成功
        MyUserData.Instance.GetAdCount = todayRemainingTimes;

        string windowMessage = string.Empty;

        // For example, 3 remaining appends the formatted count line, while 0 appends the closing
        // message instead.
        if (todayRemainingTimes > 0)
        {
            windowMessage = message + "\n" + string.Format(Localization.instance.Get("ad_reward_message"), todayRemainingTimes.ToString());

        }
        else
        {
            windowMessage = message + "\n" + Localization.instance.Get("ad_window_close_message");
        }

        DialogWindow.Open(
           "栓子．勳章．",
           windowMessage,
           new Button.ButtonParams(
               buttonSpriteName: Button.CommonButtonSpriteName.Ok,
               onClicked: () =>
               {
                   // The label and mask change only when OK is pressed, not when the dialog opens.
                   // Reaching 0 shows the mask over the CAR banner.
                   _adCount1.text = todayRemainingTimes.ToString();
                   if (todayRemainingTimes == 0)
                   {
                       _adMask1.SetActive(true);
                   }
               })
           );
    }
    /// <summary>
    /// Clears the reward callback unless the ad video flow is under way, because the confirm and
    /// received dialogs still need it after this window closes.
    /// </summary>
    public override void Format()
    {
        base.Format();
        
        if (!_isFormatLater)
        {
            _onReceivedAdVideoReward = null;
        }
    }
    private void OnAdVideoBannerClick()
    {
        // Taps on the disabled banner are ignored.
        if (!_isAdVideoAvailable)
        {
            return;
        }

        // Set before Close so that Format keeps _onReceivedAdVideoReward for the dialogs opened
        // below.
        _isFormatLater = true;

        Close();

        // In the confirm dialog, No drops the callback and Yes plays the PokeG video, with
        // OnRewardReceived and OnAdVideoFailed as outcomes. The note shows the current gold.
        DialogWindow.Open(
                Localization.instance.Get("ad_video_play_confirm_title"),
                string.Format(Localization.instance.Get("ad_video_pokeg_confirm_message"), _adVideoRewardAmount),
                CreateSpriteButtonParams(Button.CommonButtonSpriteName.No, _colorType, () =>
                {
                    _onReceivedAdVideoReward = null;
                }),
                CreateSpriteButtonParams(Button.CommonButtonSpriteName.Yes, _colorType, () =>
                {
                    AdVideoServiceGenerated.New().Play(AdVideoRewardType.PokeG, OnRewardReceived, OnAdVideoFailed);
                }),
                null,
                true,
                string.Format(Localization.instance.Get("ad_video_pokeg_confirm_note"), MyUserData.Instance.gold),
                _colorType
            );
    }

    private void OnRewardReceived()
    {
        // The currency display is refreshed before the result dialog opens.
        ShopPurchaseGoldProcess.UpdateCurrencyDisplay();

        string title = Localization.instance.Get("ad_video_received_reward_title");
        string message = string.Format(Localization.instance.Get("ad_video_pokeg_reveived_message"), _adVideoRewardAmount);
        // The callback runs at most once, because it is cleared right after it is invoked.
        Button.ButtonParams buttonParams = CreateSpriteButtonParams(Button.CommonButtonSpriteName.Ok, _colorType, () =>
        {
            if (_onReceivedAdVideoReward != null)
            {
                _onReceivedAdVideoReward();
                _onReceivedAdVideoReward = null;
            }
        });
        string note = string.Format(Localization.instance.Get("ad_video_pokeg_received_note"), MyUserData.Instance.gold);
        SpriteNameUtil.ColorType colorType = _colorType;

        DialogWindow.Open(title, message, buttonParams, null, null, false, note, colorType);
    }

    /// <summary>
    /// Failure is only logged, and the reward callback is left as it was.
    /// </summary>
    private void OnAdVideoFailed(bool isClientError)
    {
        Debug.LogFormat("播放失敗 isClientError: {0}", isClientError);
    }
}
