/*
 * Builds the settings sub-menu screen: it wires button taps, decides which entries show, lays out
 * the nested tables and slides its panels in or out. Awake creates a MenuSubListTransferManager
 * for the account-transfer buttons and attaches a MenuSubOther to the other-menu table, so the
 * remaining entries reach that script. Init hides or shows entries and refreshes the transfer
 * buttons. InitAsync holds back the base initialisation until both tables have repositioned, and
 * StartScene plays the slide chosen earlier through ReadySlide. Lobi sign-in leaves the app and
 * finishes in OnPause on return, handing the token to the transfer manager, which OnDestroy
 * releases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Beltelio.Assets;
using Obtero.Common;
using Obtero.Logic;
using GooglePlayGames.BasicApi;

public class MenuSubListScene : SceneRoot
{
    public delegate void ButtonClickDelegate();

    public enum SlideType
    {
        SlideIn,
        SlideOut
    }

    /// <summary>
    /// Optional replacement for the default back behaviour; Init clears it on every initialisation,
    /// so a handler set before Init is dropped.
    /// </summary>
    private ButtonClickDelegate _onBackButtonClick;
    /// <summary>
    /// Stored by ReadySlide and played by StartScene; without a ReadySlide call the type stays
    /// SlideIn, the enum's first value.
    /// </summary>
    private SlideType _slideType;
    private SlideObject.SlideDirection _slideDirection;

    /// <summary>
    /// Created in Awake, then disposed and set to null in OnDestroy; the removal window's callback
    /// tests for that null.
    /// </summary>
    private MenuSubListTransferManager _transferManager;

    public override BgmId bgmId
    {
        get { return BgmId.Common; }
    }

    public override CommonScene.HeaderType GetHeaderType()
    {
        return CommonScene.HeaderType.Title;
    }

    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.NaviWithBack;
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_menu_sub_list");
    }

    [SerializeField]
    private UIPanel _scrollView;

    [SerializeField]
    private UITable _table;

    [SerializeField]
    private GameObject _pushSettingsNoteForiOS;

    [SerializeField]
    private GameObject _googlePlusButton;

    [SerializeField]
    private GameObject _achievementButton;

    [SerializeField]
    private GameObject _serialCodeButton;

    [SerializeField]
    private GameObject _privacyProlicyButton;

    [SerializeField]
    private GameObject _starRatingButton;

    [SerializeField]
    private GameObject _supportButton;

    [SerializeField]
    private GameObject _webLoginButton;

    [SerializeField]
    private GameObject _switchButton;

    [SerializeField]
    private GameObject _transferButton;

    [SerializeField]
    private GameObject _clearCacheButton;

    [SerializeField]
    private GameObject _voiceSlider;

    /// <summary>
    /// Panels animated by Slide; array order sets the order of the staggered delays, and null or
    /// inactive entries are skipped.
    /// </summary>
    [SerializeField]
    private SlideObject[] _slideObjects;

    [SerializeField]
    private UITable _otherMenuListItemTable;

    [SerializeField]
    private DynamicCollider _otherMenuListItemDynamicCollider;

    [SerializeField]
    private List<RelativeScale> _otherMenuListItemRelativeScales = new List<RelativeScale>();

    [SerializeField]
    private RelativeScale _transferMenuDetailContentsScale;

    //TransferManager
    [Header("TransferManager")]
    [SerializeField]
    private UITable _transferButtonsTable;
    [SerializeField]
    private UISprite _passwordPublishWarning;
    [SerializeField]
    private GameObject _lobiTransferButton;
    [SerializeField]
    private UISprite _lobiTransferWarning;
    [SerializeField]
    private GameObject _lineTransferButton;
    [SerializeField]
    private UISprite _lineTransferWarning;
    [SerializeField]
    private GameObject _lineTransferWithBrowserButton;
    [SerializeField]
    private UISprite _lineTransferWithBrowserWarning;
    [SerializeField]
    private GameObject _removeTransferSnsTokenButton;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        // The manager only keeps these references and shows, hides or marks them itself each time
        // Refresh runs.
        _transferManager = new MenuSubListTransferManager(
            _transferButtonsTable,
            _passwordPublishWarning,
            _lobiTransferButton,
            _lobiTransferWarning,
            _lineTransferButton,
            _lineTransferWarning,
            _lineTransferWithBrowserButton,
            _lineTransferWithBrowserWarning,
            _removeTransferSnsTokenButton
        );
        // The scene file wired these taps; the serial code's and the gold and coin information's went to the MenuSubOther its other menu held.
        GameObject pushSettingButton = new GameObject("_pushSettingButton"); pushSettingButton.transform.parent = transform;
        // AddComponent returns the new MenuSubOther, whose gameObject is the table's own object;
        // that object becomes the message target for every tap handled in MenuSubOther.
        GameObject other = _otherMenuListItemTable.gameObject.AddComponent<MenuSubOther>().gameObject;
        GameObject goldInformationButton = new GameObject("_goldInformationButton"); goldInformationButton.transform.parent = other.transform;
        GameObject coinInformationButton = new GameObject("_coinInformationButton"); coinInformationButton.transform.parent = other.transform;
        // So were the Facebook and Google sign-outs, the SNS transfer buttons and the switch, and the other menu's publisher transfer, credit and copyright entries.
        WireTaps("OnTapInviteButton");
        GameObject accountTransferButton = new GameObject("_accountTransferButton"); accountTransferButton.transform.parent = other.transform;
        GameObject creditButton = new GameObject("_creditButton"); creditButton.transform.parent = other.transform;
        GameObject copyrightButton = new GameObject("_copyrightButton"); copyrightButton.transform.parent = other.transform;
        // Flat list of triples: the button to tap, the object that receives the message and the
        // method name to call on it. The length must stay a multiple of three and each slot keep
        // its type, or the casts below throw.
        object[] taps = { pushSettingButton, gameObject, "OnTapPushSettingButton", _transferButton, gameObject, "OnTapTransfer", _serialCodeButton, other, "OnTapSerialCode",
            goldInformationButton, other, "OnTapGoldInformation", coinInformationButton, other, "OnTapCoinInformation",
            _googlePlusButton, gameObject, "OnTapGooglePlusButton", _lineTransferButton, gameObject, "OnTapLineLoginButton", _lobiTransferButton, gameObject, "OnTapLobiLoginButton",
            _removeTransferSnsTokenButton, gameObject, "OnTapRemoveSnsTransferTokenButton", _switchButton, other, "OnTapSwitch",
            accountTransferButton, other, "OnTapTransfer", creditButton, other, "OnTapCredit", copyrightButton, other, "OnTapCopyright" };
        for (int i = 0; i < taps.Length; i += 3)
        {
            // Each pass adds an NGUI UIButtonMessage that calls the named method on the target by
            // name when clicked, which is how private handlers are reached; the first triple, for
            // example, makes a tap on pushSettingButton call OnTapPushSettingButton on this
            // scene's object.
            UIButtonMessage m = ((GameObject)taps[i]).AddComponent<UIButtonMessage>(); m.target = (GameObject)taps[i + 1]; m.functionName = (string)taps[i + 2];
        }
    }

    public override void Init()
    {
        base.Init();

        _pushSettingsNoteForiOS.SetActive(false);
        _achievementButton.SetActive(false);
        _privacyProlicyButton.SetActive(false);
        _clearCacheButton.SetActive(false);
        _supportButton.SetActive(false);
        _starRatingButton.SetActive(false);
        _webLoginButton.SetActive(false);

        // The serial-code entry needs the Apple guard off and at least one of the two serial
        // campaign functions enabled; MenuSubOther.OnTapSerialCode checks the same two functions
        // again, common campaign first.
        if (!ApplicationLogic.Instance.isAppleGuard && (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Common_Serial_Campaign) || ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Serial_Campaign)))
        {
            _serialCodeButton.SetActive(true);
        }
        else
        {
            _serialCodeButton.SetActive(false);
        }

        _voiceSlider.SetActive(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Avatar_Voice));

        // Cleared so a back handler left from an earlier showing of this scene is not run.
        _onBackButtonClick = null;

        _transferManager.Refresh();
        _transferMenuDetailContentsScale.runOnlyOnce = true;
        _transferMenuDetailContentsScale.enabled = true;
    }

    public override void InitAsync(Action onComplete)
    {
        // One-step task whose start delegate finishes only when the last reposition callback
        // fires; base.InitAsync, and so onComplete, waits for that.
        var task = new Task<object>();

        task.Add(new Task<object>.OnStartTaskDelegate((Task<object>.Callbacks callbacks, object result) =>
        {
            // The scroll view returns to its starting offset (y 35) and the clip centre to the
            // origin, keeping the clip width and height in z and w, so a scroll left from a
            // previous showing is undone.
            _scrollView.transform.localPosition = new Vector3(0, 35f, 0);
            _scrollView.clipRange = new Vector4(0, 0, _scrollView.clipRange.z, _scrollView.clipRange.w);

            // Layout runs inside out: the other-menu table repositions first, its relative scales
            // and collider are updated from that layout, and only then is the main table
            // repositioned, so it works from the updated sizes.
            _otherMenuListItemTable.onReposition = () =>
            {
                foreach (var relativeScale in _otherMenuListItemRelativeScales)
                {
                    relativeScale.CalculateScale();
                }

                // Each handler clears itself so later repositions, such as the one after Google
                // sign-out, neither recompute the scales nor finish the task a second time.
                _otherMenuListItemTable.onReposition = null;
                _otherMenuListItemDynamicCollider.Reposition();

                _table.onReposition = () =>
                {
                    _table.onReposition = null;

                    callbacks.onFinish(Obtero.Models.Data.Metadata.CreateSuccess());
                };
                _table.repositionNow = true;
            };

            _otherMenuListItemTable.repositionNow = true;
        }));

        task.OnFinish(() =>
        {
            base.InitAsync(onComplete);
        });

        task.Start();

    }

    public override void StartScene()
    {
        Slide(_slideType, _slideDirection);
        base.StartScene();
    }

    public override void OnDestroy()
    {
        // Dispose drops the manager's UI references; the null set next is what the
        // RemoveSnsTransferTokenWindow callback tests when that window closes after this scene is
        // gone.
        _transferManager.Dispose();
        _transferManager = null;
    }

    public void ReadySlide(SlideType slideType, SlideObject.SlideDirection direction)
    {
        _slideType = slideType;
        _slideDirection = direction;
    }

    private void Slide(SlideType slideType, SlideObject.SlideDirection direction)
    {
        SlideObject.Ready(direction);
        int slideObjectActiveCode = 0;

        // The 0.125 s spread is divided by the full array length, inactive and null entries
        // included, while the counter advances only for shown panels. With 5 entries of which 3
        // are active, each step is 0.025 s and the shown panels start after 0.025, 0.05 and 0.075
        // s. An empty array gives an infinite float step, but the loop then does nothing.
        float delayAmount = 0.125f / _slideObjects.Length;

        foreach (var slideObject in _slideObjects)
        {
            if (slideObject != null && slideObject.gameObject.activeSelf)
            {
                slideObject.InitOriginalPosition();

                float delay = delayAmount * (slideObjectActiveCode + 1);

                if (slideType == SlideType.SlideIn)
                {
                    slideObject.SlideIn(null, delay);
                }
                else
                {
                    slideObject.SlideOut(null, delay);
                }
                slideObjectActiveCode++;
            }
        }
    }

    public void SetGlobalNaviBack(ButtonClickDelegate onBackButtonClick)
    {
        _onBackButtonClick = onBackButtonClick;
    }

    /// <summary>
    /// A handler set through SetGlobalNaviBack replaces the default; without one the scene manager
    /// goes back one scene in its history.
    /// </summary>
    public override void OnGlobalNaviBack()
    {
        if (_onBackButtonClick != null)
        {
            _onBackButtonClick();
        }
        else
        {
            Beltelio.Singleton<SceneManager>.Instance.BackScene();
        }
    }

    private void OnTapPushSettingButton()
    {
        StartCoroutine(CoSlideToPushSettingScene());
    }

    private void OnTapInviteButton()
    {
        Beltelio.Singleton<GalletecFb>.Instance.OnFbLogOut();
    }

    private IEnumerator CoSlideToPushSettingScene()
    {
        // The clear shield stays up for the 0.3 s wait, which is longer than the largest slide-out
        // delay of 0.125 s, and is hidden again before the scene change to the left.
        Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield();
        Slide(SlideType.SlideOut, SlideObject.SlideDirection.Left);

        yield return new WaitForSeconds(0.3f);

        Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();
        SlideToScene<MenuPushSettingScene>(SlideObject.SlideDirection.Left);
    }

    private void OnTapTransfer()
    {
        _transferManager.PublishTransferPasswordRequest();
    }

    private void OnTapGooglePlusButton()
    {
        // Sign-out happens only on Yes; No closes the dialog with no further action.
        DialogWindow.Open(
            Localization.instance.Get("google_plus_signout_title"),
            Localization.instance.Get("google_plus_signout_message"),

            new Button.ButtonParams(Button.CommonButtonSpriteName.No),

            new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () =>
            {
                Beltelio.Singleton<AchievementManager>.Instance.SignOut();
                _table.Reposition();
            })
        );
    }

    private void OnTapAchievement()
    {
        // When already signed in, the achievements UI opens directly; otherwise sign-in runs first
        // and the UI opens only on success, while a failed sign-in does nothing more.
        if (Beltelio.Singleton<AchievementManager>.Instance.IsAuthenticated())
        {
            Beltelio.Singleton<AchievementManager>.Instance.ShowAchievementsUI(delegate(UIStatus uiStatus)
            {
                // NotAuthorized hides the Google sign-out entry; the table is repositioned
                // whatever the status, so a hidden entry leaves no space.
                if (uiStatus == UIStatus.NotAuthorized)
                {
                    _googlePlusButton.SetActive(false);
                }

                _table.Reposition();
            });
        }
        else
        {
            Beltelio.Singleton<AchievementManager>.Instance.Authenticate(delegate(bool success)
                {
                    if (success)
                    {
                        Beltelio.Singleton<AchievementManager>.Instance.ShowAchievementsUI(delegate(UIStatus uiStatus)
                        {
                            _table.Reposition();
                        });
                    }
                });
        }
    }

    private void OnTapClearCache()
    {
        // Nothing is cleared unless Yes is chosen; the history is emptied before moving to
        // TopScene, so back navigation has no earlier scene to return to.
        DialogWindow.Open(
            Localization.instance.Get("clear_cache_dialog_title"),
            Localization.instance.Get("clear_cache_dialog_message"),

            new Button.ButtonParams(Button.CommonButtonSpriteName.No),

            new Button.ButtonParams(Button.CommonButtonSpriteName.Yes, () =>
            {
                // アセットバンドルのキャッシュをクリア
                Caching.CleanCache();

                // システムメッセージのアセットバンドルのキャッシュをクリア
                AssetBundleDownloader.ClearCache();

                // 他のアプリケーションで利用している可能性のあるデータをクリア
                ApplicationLogic.ClearCache();

                // シーンクリア
                Singleton<SceneManager>.Instance.ClearHistory();

                // トップシーンに遷移
                Singleton<SceneManager>.Instance.ChangeScene<TopScene>();
            })
        );
    }

    private void OnTapLineLoginButton()
    {
        if (_transferManager.isRequesting)
        {
            return;
        }
    }

    private void OnTapLobiLoginButton()
    {
        // Ignored while the manager is saving a token, so a second sign-in cannot start on top of
        // the first.
        if (_transferManager.isRequesting)
        {
            return;
        }

        var worldData = Obtero.Models.Data.MyUserData.Instance.currentWorld;
        // The OAuth page opens outside the app; the result comes back through the app's URL
        // scheme, which OnPause reads once the app resumes.
        Application.OpenURL(worldData.lobiOauthUri);

        // OnPause unsubscribes itself after the first resume, so each tap checks for a returned
        // URL once.
        Beltelio.Singleton<ApplicationManager>.Instance.onPause += OnPause;
    }

    private void OnTapRemoveSnsTransferTokenButton()
    {
        var param = new RemoveSnsTransferTokenWindow.Param(() =>
        {
            // The window can close after this scene was destroyed and OnDestroy nulled the
            // manager; the refresh is skipped then.
            if (_transferManager == null)
            {
                return;
            }

            _transferManager.Refresh();
        });

        Singleton<SceneManager>.Instance.AddScene<RemoveSnsTransferTokenWindow>(null, param);
    }

    private void OnPause(bool isPause)
    {
        // Going into the background is ignored, and the handler stays subscribed until the app
        // comes back.
        if (isPause)
        {
            return;
        }

        const string lobiUrlScheme = "lobi.com.beltelio.koshien-pocket";

        // Only a returned URL containing the Lobi scheme is handled; any other or missing URL just
        // ends the wait.
        var url = UrlSchemeReader.ReadUrlScheme();
        if (!string.IsNullOrEmpty(url) && url.Contains(lobiUrlScheme))
        {
            var parameters = UrlUtil.GetParametersFromUrl(url, UrlUtil.lobiParameters);

            // The token parameter is passed on as the hashed user id; a null or empty value makes
            // the manager open a failure dialog instead of sending a request.
            var hashedLocalUserId = parameters["token"];
            _transferManager.SaveTransferSnsTokenRequest(Obtero.Const.SnsType.Lobi, hashedLocalUserId);
        }

        Beltelio.Singleton<ApplicationManager>.Instance.onPause -= OnPause;
    }
}
