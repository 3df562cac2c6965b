/*
 * Builds and drives the player's home screen. InitWithParam reads the server's my-page response
 * and the cached user state to fill the unread badges, team ranking, season panel, owner and cutie
 * buttons, event character buttons and ground animation. InitAsync then fills the player card and
 * banners and either runs one tutorial branch, which ends by changing scene, or shows at most one
 * startup popup before setting up the ad counter, the in-app shop button and the VIP dialog. Awake
 * connects every tap to a handler by method name, and Init hooks the banner pager callbacks, which
 * Format removes again. The flags set during InitWithParam (_inGame and the popup requests) are
 * read later by InitAsync and by the tap handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Util;
using Obtero;
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Service;
using GalleTec;
using UnityEngine;

// The banner pager measures drags against the UIRoot the scene file put above it.
[RequireComponent(typeof(UIRoot))]
public class MyPageMainScene : SceneRoot
{
    /// <summary>
    /// Pairs one line of dialogue with the face to show while it is spoken. Both fields start as an
    /// empty message and the normal expression, and the constructor overwrites them.
    /// </summary>
    private class CharacterTalkInfo
    {
        public string message = string.Empty;
        public CharacterExpression expression = CharacterExpression.Normal;

        public CharacterTalkInfo(string message, CharacterExpression expression)
        {
            this.message = message;
            this.expression = expression;
        }
    }

    #region フェイズ毎の演出コンテンツ
    /// <summary>
    /// Upper limit on event character buttons. SetUpEventCharaButton stops collecting events at
    /// this count, and MyPageCharaButtonRootInfo only has anchor layouts for one or two buttons.
    /// </summary>
    private const int MAX_MY_PAGE_CHARA_BUTTON = 2;

    #region キャラ画像
    /// <summary>
    /// Shows the main player's rank number; SetupLevelAndName fills it only when a main player
    /// exists.
    /// </summary>
    [SerializeField]
    private NumberImage _rankNumber;
    [SerializeField]
    private UISprite _charaPositionType;
    [SerializeField]
    private UILabel _charaName;
    [SerializeField]
    private UILabel _teamName;
    /// <summary>
    /// One meter per practice ability. SetupAbilityMeter reads abilityTypesForPractice by the
    /// meter's index, so that list needs at least as many entries as this array has meters.
    /// </summary>
    [SerializeField]
    private AbilityMeter[] _abilityMeters;
    /// <summary>
    /// Built with the standing animation in InitAsync; Format releases its large avatar when the
    /// scene is torn down.
    /// </summary>
    [SerializeField]
    private AvatarDisplay _avatarDisplay;
    #endregion
    #region ロッカー画像＆スポットライト
    /// <summary>
    /// Its tap goes through Button.onClicked, set in Awake, rather than through a UIButtonMessage
    /// like the other buttons.
    /// </summary>
    [SerializeField]
    private Button _lockerButton;
    /// <summary>
    /// Single arrow that UpdateTutorialArrowPosition reparents under either the owner anchor or the
    /// cutie anchor, or hides.
    /// </summary>
    [SerializeField]
    private GameObject _tutorialArrow;
    [SerializeField]
    private GameObject _cutieArrowPos;
    [SerializeField]
    private GameObject _ownerArrowPos;
    #endregion
    #region チーム掲示板あり
    /// <summary>
    /// Door sprite names, picked by the unread team timeline flag in InitWithParam;
    /// MakePixelPerfect runs after each swap so the widget takes the new sprite's size.
    /// </summary>
    private const string TEAM_DOOR_SPRITE_NAME_OPEN = "parts_door_open";
    private const string TEAM_DOOR_SPRITE_NAME_CLOSE = "parts_door_close";
    [SerializeField]
    private GameObject _teamChatUnreadRoot;
    [SerializeField]
    private UISprite _teamDoorSprite;
    #endregion
    #region シーズン情報
    [SerializeField]
    private MyPageSeasonViewController _seasonViewController;
    #endregion
    #region チームメンバーランキング
    /// <summary>
    /// Ranks at or below this value are drawn as a sprite instead of digits. For example, rank 2
    /// gives "ground_team_rank_2". Any rank of 3 or less, including 0, takes the sprite path.
    /// </summary>
    private const int TEAM_MEMBER_RANKING_TOP_RANK_BORDER = 3;
    private const string TEAM_MEMBER_RANKING_TOP_RANK_SPRITE_NAME_FORMAT = "ground_team_rank_{0}";
    /// <summary>
    /// Colours are looked up by name once, when each scene instance is created, and are reused by
    /// SetMyPageInfo.
    /// </summary>
    private readonly Color TEAM_MEMBER_RANKING_TOP_RANK_NUMBER_COLOR = ColorSelector.GetColorByName("txt_mypage_team_member_ranking_top_rank_number");
    private readonly Color TEAM_MEMBER_RANKING_RANK_NUMBER_COLOR = ColorSelector.GetColorByName("txt_mypage_team_member_ranking_rank_number");
    /// <summary>
    /// Pixel size given to the status label's bitmap font while the team has the members a game
    /// needs; the lack-member text uses the 14 below.
    /// </summary>
    private const int TEAM_MEMBER_RANKING_STATUS_NONE_LACK_MEMBER_PIXEL = 16;
    private readonly Color TEAM_MEMBER_RANKING_STATUS_IN_STARTING_MEMBER_COLOR = ColorSelector.GetColorByName("txt_mypage_team_member_ranking_status_in_starting_member");
    private readonly Color TEAM_MEMBER_RANKING_STATUS_OUT_STARTING_MEMBER_COLOR = ColorSelector.GetColorByName("txt_mypage_team_member_ranking_status_out_starting_member");
    private const int TEAM_MEMBER_RANKING_STATUS_LACK_MEMBER_PIXEL = 14;
    private readonly Color TEAM_MEMBER_RANKING_STATUS_LACK_MEMBER_COLOR = ColorSelector.GetColorByName("txt_mypage_team_member_ranking_status_lack_member");
    [SerializeField]
    private GameObject _teamRankingDataRoot;
    [SerializeField]
    private GameObject _teamRankingDataNoneRoot;
    [SerializeField]
    private UILabel _teamRankingPositionType;
    [SerializeField]
    private UISprite _teamRankingTopRank;
    [SerializeField]
    private NumberImage _teamRankingRank;
    [SerializeField]
    private UILabel _teamRankingStatusLabel;
    #endregion
    #region メール
    /// <summary>
    /// Read and unread mail roots are toggled as a pair by SetMyPageInfo, so exactly one of them is
    /// active.
    /// </summary>
    [SerializeField]
    private GameObject _mailReadRoot;
    [SerializeField]
    private GameObject _mailUnreadRoot;
    [SerializeField]
    private NumberImage _mailUnreadCount;
    #endregion
    #region 野球関連
    /// <summary>
    /// Read and unread news roots follow the same pairing as mail, driven by the unread news count.
    /// </summary>
    [SerializeField]
    private GameObject _newsReadRoot;
    [SerializeField]
    private GameObject _newsUnreadRoot;
    [SerializeField]
    private NumberImage _newsUnreadCount;
    #endregion
    #region ギフト関連
    /// <summary>
    /// Visible only while the footer reports a gift. SetGroundOwnerPosition reads its active state
    /// to place the owner button, so it must be set first.
    /// </summary>
    [SerializeField]
    private GameObject _giftUnreceivedRoot;
    [SerializeField]
    private NumberImage _giftUnreceivedCount;
    #endregion

    #region 単体メッセージ
    /// <summary>
    /// Name of the child under _cutieRoot that SetGroundCutieButton moves. Init creates a child of
    /// this name when the root lacks one, so the Find calls there always return a transform.
    /// </summary>
    private readonly string _cutieSpriteName = "Cutie";
    /// <summary>
    /// Cutie positions, all at x -242. In a game with one event character y is 118, with none it is
    /// -62, and with two it is 228. Outside a game y is -2.
    /// </summary>
    private readonly Vector3 _cutiePositionInGameAndEventChara = new Vector3(-242, 118, 0);
    private readonly Vector3 _cutiePositionInGameAndNoEventChara = new Vector3(-242f, -62, 0);
    private readonly Vector3 _cutiePositionInGameAndFewEventChara = new Vector3(-242f, 228, 0);
    private readonly Vector3 _cutiePositionOther = new Vector3(-242, -2, 0);
    /// <summary>
    /// With no gift shown, the owner button moves 128 units right into the space the gift button
    /// would take; otherwise it sits at the origin.
    /// </summary>
    private readonly Vector3 _ownerPositionNoGiftCharaButton = new Vector3(128f, 0f, 0f);
    private readonly Vector3 _ownerPositionOther = Vector3.zero;
    #endregion
    #region フリースペース
    /// <summary>
    /// Seconds a banner page stays before CoStartAutoMoveBanner advances it.
    /// </summary>
    private const float DELAY_AUTO_MOVE_BANNER = 3f;
    [SerializeField]
    private GameObject _bannerRoot;
    [SerializeField]
    private GameObject _pagerRoot;
    [SerializeField]
    protected PageManager _pageManager;
    //non-iOS ここから
    [SerializeField]
    private GameObject _menuUI;
    [SerializeField]
    private UnityEngine.Transform _menuPanel;
    [SerializeField]
    private UISprite _menuButton;
    /// <summary>
    /// Active children of _menuPanel in child order, as captured by SetMenuList. The item at index
    /// i slides to (i + 1) * 120 above the menu when the menu opens.
    /// </summary>
    List<UnityEngine.Transform> _menuBtnList = new List<UnityEngine.Transform>();
    /// <summary>
    /// True while the menu is expanded. OnTapMenu flips it after starting the tweens, and
    /// SetMenuList forces it false before re-laying the items out.
    /// </summary>
    bool isMenuOpen = false;
    /// <summary>
    /// Set on the first SetMenuList call; until then the list is taken as-is, even with no buttons
    /// active.
    /// </summary>
    bool isMenuInit = false;
    [SerializeField]
    private GameObject _advertiseButtonIAP;
    [SerializeField]
    private NumberImage _countNumbeIAP;
    [SerializeField]
    private GameObject _fbInviteButtonIAP;
    [SerializeField]
    private GameObject _iAPButton;
    /// <summary>
    /// Static, so it is shared by every instance of this scene and can be reached from the static
    /// status callbacks. Init assigns it, and CheckHasRecieve dereferences it, so Init must run
    /// before any status result arrives.
    /// </summary>
    [SerializeField]
    private static GameObject _iapCaution;
    [SerializeField]
    private GameObject _advertiseButton;
    [SerializeField]
    private NumberImage _countNumber;
    [SerializeField]
    private GameObject _fbInviteButton;
    /// <summary>
    /// Set by OpenVipDialog; VipAndIAPSetting opens the VIP dialog only while this is false, so it
    /// opens once per scene instance.
    /// </summary>
    private bool hasOpenVip = false;

    //non-iOS ここまで
    #endregion
    #region グラウンドアニメーション
    [SerializeField]
    private GroundAnimation _groundAnimation;
    private const int PHYSICAL_LITTLE_BORDER = 20;
    #endregion
    #region 天気
    /// <summary>
    /// Cutie button parts. SetCutieButton picks which of the bad-condition and finished-item
    /// markers show, and SetGroundAnimation decides whether _cutieRoot is visible at all.
    /// </summary>
    [SerializeField]
    private GameObject _cutieBalloon;
    [SerializeField]
    private GameObject _cutieRoot;
    [SerializeField]
    private UISprite _cutieButtonSprite;
    [SerializeField]
    private UISpriteAnimation _cutieButtonAnimation;
    [SerializeField]
    private GameObject _cutieBadCondition;
    [SerializeField]
    private GameObject _cutieFinishItem;
    #endregion
    #region オーナーボタン
    /// <summary>
    /// Fed the user's mission progresses from the footer; its active state also decides whether the
    /// tutorial arrow can point at it.
    /// </summary>
    [SerializeField]
    private OwnerButtonController _ownerButtonController;
    #endregion

    #region チュートリアルアイテム取得演出
    /// <summary>
    /// Wraps a TutorialGetItemAnimation that CoPlayTutorialGetItemAnimation plays once and then
    /// destroys.
    /// </summary>
    [SerializeField]
    private AnimationPrefab _tutorialGetItemAnimation;
    #endregion

    #region イベントキャラクターボタン演出
    /// <summary>
    /// Anchor sets for the event character buttons: the first is used on a normal day, the one
    /// below while a game is in progress.
    /// </summary>
    [SerializeField]
    private MyPageCharaButtonRootInfo _myPageCharaButtonRoots;
    [SerializeField]
    private MyPageCharaButtonRootInfo _myPageCharaButtonRootsInGame;
    /// <summary>
    /// Buttons made by the last SetUpEventCharaButton call; they are destroyed and the list is
    /// cleared before new ones are made, so repeated calls never stack buttons.
    /// </summary>
    List<MyPageCharaButtonController> _myPageCharaButtonControllers = new List<MyPageCharaButtonController>();
    #endregion

    /// <summary>
    /// Serializable so the inspector can fill the three anchors: one centre slot for a single
    /// button and two slots for a pair.
    /// </summary>
    [Serializable]
    public class MyPageCharaButtonRootInfo
    {
        public Transform root1_1;
        public Transform root2_1;
        public Transform root2_2;

        /// <summary>
        /// A count of 1 gives [root1_1] and any count above 1 gives [root2_1, root2_2]. Zero or a
        /// negative count gives an empty list. Because the caller caps its count at 2, the list
        /// length always equals the number of buttons it makes.
        /// </summary>
        public List<Transform> GetRoots(int count)
        {
            List<Transform> transforms = new List<Transform>();
            if (count == 1)
            {
                transforms.Add(root1_1);
            }
            else if (count > 1)
            {
                transforms.Add(root2_1);
                transforms.Add(root2_2);
            }
            return transforms;
        }
    }
    #region 天気アニメーション
    [Serializable]
    public class WeatherTypeDisplay
    {
        public UISprite icon;
        public UISprite plate;
        public UISprite signboard;

        /// <summary>
        /// The icon is always set. The plate is optional and, like the icon, follows the player's
        /// weather attribute, falling back to "player_bg_none" for any attribute other than sunny,
        /// cloudy or rainy.
        /// </summary>
        public void Setup(WeatherAttribute attribute)
        {
            Weather.SetWeatherIcon(this.icon, attribute, Weather.IconSize.Normal);

            if (this.plate == null) { return; }
            switch (attribute)
            {
                case WeatherAttribute.Sunny:
                    plate.spriteName = "player_bg_sun";
                    break;
                case WeatherAttribute.Cloudy:
                    plate.spriteName = "player_bg_cloudy";
                    break;
                case WeatherAttribute.Rainy:
                    plate.spriteName = "player_bg_rain";
                    break;
                default:
                    plate.spriteName = "player_bg_none";
                    break;
            }
        }

        /// <summary>
        /// Shows the signboard first and then hides it again in the default case, so it stays
        /// visible only for sunny, cloudy or rainy weather. A missing signboard makes this a no-op.
        /// </summary>
        public void SetupSignboard(WeatherAttribute attribute)
        {
            if (this.signboard == null) { return; }
            this.signboard.gameObject.SetActive(true);
            switch (attribute)
            {
                case WeatherAttribute.Sunny:
                    signboard.spriteName = "signboard_sun";
                    break;
                case WeatherAttribute.Cloudy:
                    signboard.spriteName = "signboard_cloud";
                    break;
                case WeatherAttribute.Rainy:
                    signboard.spriteName = "signboard_rain";
                    break;
                default:
                    this.signboard.gameObject.SetActive(false);
                    break;
            }
        }
    }
    /// <summary>
    /// The plate shows the main player's weather attribute and the signboard shows today's weather.
    /// Awake reads signboard to wire its tap, so it must be assigned in the scene.
    /// </summary>
    [SerializeField]
    WeatherTypeDisplay _playerWeatherDisplay;
    #endregion
    /// <summary>
    /// Set by InitWithParam from the game list; OnTapSweepingGirl reads it later to choose the
    /// destination scene.
    /// </summary>
    bool _inGame = false;
    bool _isPopUpReview = false;
    /// <summary>
    /// Request flag for the transfer popup, taken from the response only while the
    /// Enable_Line_Auth_V2 function is enabled, and cleared by the popup's first callback.
    /// </summary>
    bool _isPopupTransfer = false;
    /// <summary>
    /// True from the moment the transfer popup opens until its second callback runs; while it is
    /// set, InitAsync skips the whole startup popup chain.
    /// </summary>
    bool _isShowingPopupTransfer = false;
    /// <summary>
    /// True while the today-news dialog is open. The banner press and page callbacks return early
    /// during that time, and closing the dialog starts the auto-move coroutine.
    /// </summary>
    bool _isShowingTodayNews = false;

    /// <summary>
    /// 正面ボタンのGameObjectとのオフセット
    /// </summary>
    private readonly Vector3 _charaButtonAdditionalLocalPosition = new Vector3(200, 0);

    /// <summary>
    /// Objects hidden while the team select tutorial phase is not passed or an in-game tutorial is
    /// running, and shown otherwise.
    /// </summary>
    [SerializeField]
    private List<GameObject> _forceDisabledObjectsPassedTeamSelectTutorial = new List<GameObject>();
    /// <summary>
    /// Widgets whose colour InitAsync resets to white on every call, whatever the tutorial state.
    /// </summary>
    [SerializeField]
    private List<UIWidget> _forceDisabledColorsPassedTeamSelectTutorial = new List<UIWidget>();

    #endregion

    /// <summary>
    /// 現在表示しているバナーのindex
    /// </summary>
    private int _bannerShowedIndex = -1;

    /// <summary>
    /// Tells the common scene which navigation bar to show over this page.
    /// </summary>
    protected override CommonScene.NaviType GetNaviType()
    {
        return CommonScene.NaviType.Navi;
    }

    public override void Awake()
    {
        base.Awake();
        // The scene file wired these taps (the locker's Button, a UIButtonMessage on each other
        // button, made here where no field names it), gave the banner pager its page prefab and
        // held the ad and invite buttons in the menu panel that OnTapMenu slides.
        _lockerButton.onClicked = OnLockerButtonClick;
        // Gives the pager the prefab it instantiates for each banner page built in SetupBanner.
        _pageManager.pagePrefab = Resources.Load<GameObject>("BannerPageContent");
        // The chained assignment moves both the ad and invite buttons under _menuPanel, so
        // SetMenuList counts them among the menu's active children.
        _advertiseButton.transform.parent = _fbInviteButton.transform.parent = _menuPanel;
        // Entries come in pairs. The even entry is either the button's GameObject or, where no
        // field holds the button, a name for a new empty child. The odd entry is the method name
        // UIButtonMessage sends to this object on tap.
        object[] taps = { "_presentButton", "OnPresentButtonClick", _teamDoorSprite.gameObject, "OnTeamClick",
            "_newsButton", "OnNewsButtonClick", "_mailButton", "OnShowAllMailClick", "_profileButton", "OnTapGotoProfile",
            "_teamRankingButton", "OnTapGotoTeamPlayerRanking", _cutieButtonSprite.gameObject, "OnTapCutie",
            "_interleaguePairButton", "OnTapInterleaguePair", _playerWeatherDisplay.signboard.gameObject, "OnTapWeatherBoard",
            "_sweepingGirlButton", "OnTapSweepingGirl", _fbInviteButton, "OnFBRequestButtonClick", _iAPButton, "OnTapIAPShop",
            _advertiseButton, "OnTapAdClick", _menuButton.gameObject, "OnTapMenu" };
        // Steps two entries at a time. "as GameObject" yields null for a string entry, which then
        // becomes the name of a fresh child parented to this scene, so every handler gets a target
        // object.
        for (int i = 0; i < taps.Length; i += 2)
        {
            GameObject button = taps[i] as GameObject;
            if (button == null) { button = new GameObject((string)taps[i]); button.transform.parent = transform; }
            UIButtonMessage m = button.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = (string)taps[i + 1];
        }
    }

    public override void Init()
    {
        base.Init();
        //S.012-051
        if (false == ApplicationLogic.Instance.isAppleGuard)
            _fbInviteButton.SetActive(true);
        // The pager callbacks are attached here and detached in Format, so the pager does not call
        // back into a scene that has been torn down.
        this._pageManager.onPageChange = OnPageChangeBanner;
        this._pageManager.onPress = OnPressBanner;

        _menuUI.SetActive(true);
        //手書き (the button's third child is its caution mark; a button built without it gets one)
        _iapCaution = _iAPButton.transform.childCount > 2 ? _iAPButton.transform.GetChild(2).gameObject : NGUITools.AddChild<UISprite>(_iAPButton).gameObject;
        // The cutie root holds the cutie sprite by name; a root built without it gets one.
        if (_cutieRoot.transform.Find(_cutieSpriteName) == null) NGUITools.AddChild<UISprite>(_cutieRoot).name = _cutieSpriteName;
    }

    /// <summary>
    /// Asks the server how many movie ads remain today. Success goes to OnSuccessCheckCount.
    /// Failure only opens a dialog and leaves the cached counts as they were, so the next InitAsync
    /// checks again while the count is still -1.
    /// </summary>
    private void CheckAdCount()
    {
        AdServiceGenerated adService = AdServiceGenerated.New();
        adService.AdCount((int)AdService.AdType.Movie, OnSuccessCheckCount, (Metadata meta) =>
        {
            DialogWindow.Open("發生例外", "無法取得次數", null, null, null, false);
        });
    }

    /// <summary>
    /// Caches both counts so later InitAsync calls can skip the request, and shows the button only
    /// while views remain. For example, a remaining count of 0 hides the button and drops it from
    /// the menu, which SetMenuList then re-lays out.
    /// </summary>
    private void OnSuccessCheckCount(int todayTotalTimes, int todayRemainingTimes)
    {
        MyUserData.Instance.GetAdTotal = todayTotalTimes;
        MyUserData.Instance.GetAdCount = todayRemainingTimes;
        _countNumber.SetNumber(todayRemainingTimes);
        if (todayRemainingTimes <= 0)
        {
            _advertiseButton.SetActive(false);
        }
        else
        {
            _advertiseButton.SetActive(true);
        }

        SetMenuList();
    }

    //non-iOS
    void OnTapMenu()
    {
        int Height = 120;
        if (isMenuOpen)
        {
            for (int i = 0; i < _menuBtnList.Count; i++)
            {
                SlideMenuItem(_menuBtnList[i], Vector3.up * (i + 1) * Height, Vector3.zero);
                ScaleSlide(_menuBtnList[i], Vector3.one, Vector3.zero);
            }
            _menuButton.spriteName = "arrow_up";
        }
        else
        {
            for (int i = 0; i < _menuBtnList.Count; i++)
            {
                SlideMenuItem(_menuBtnList[i], Vector3.zero, Vector3.up * (i + 1) * Height);
                ScaleSlide(_menuBtnList[i], Vector3.zero, Vector3.one);
            }
            _menuButton.spriteName = "arrow_down";
        }
        isMenuOpen = !isMenuOpen;
    }

    /// <summary>
    /// Puts the item at its start position before tweening, so a tap in the middle of a tween
    /// restarts from a known point. A clear shield covers the screen for the 0.1 second tween, and
    /// each call pairs one Display with one Hide.
    /// </summary>
    void SlideMenuItem(UnityEngine.Transform slideGameObject, Vector3 fromPos, Vector3 toPos)
    {
        ShieldManager.Instance.DisplayClearShield();

        slideGameObject.transform.localPosition = fromPos;
        HOTween.To(slideGameObject, 0.1f, new TweenParms().Prop("localPosition", toPos).Ease(EaseType.Linear).OnComplete(() =>
        {
            ShieldManager.Instance.HideClearShield();
        }));
    }

    /// <summary>
    /// Same pattern as SlideMenuItem, for scale; OnTapMenu runs both per item, so position and
    /// scale finish together after 0.1 seconds.
    /// </summary>
    void ScaleSlide(UnityEngine.Transform slideGameObject, Vector3 fromScale, Vector3 toScale)
    {
        ShieldManager.Instance.DisplayClearShield();

        slideGameObject.transform.localScale = fromScale;
        HOTween.To(slideGameObject, 0.1f, new TweenParms().Prop("localScale", toScale).Ease(EaseType.Linear).OnComplete(() =>
        {
            ShieldManager.Instance.HideClearShield();
        }));
    }

    /// <summary>
    /// Collects the panel's active children and rebuilds the menu only on the first call or when
    /// the number of active buttons has changed. For example, if the ad button hides while the menu
    /// is open with three items, the remaining two are reset and re-opened at 120 and 240.
    /// </summary>
    void SetMenuList()
    {
        List<UnityEngine.Transform> newBtnList = new List<UnityEngine.Transform>();
        bool isUpdateNum = false;

        for (int i = 0; i < _menuPanel.childCount; i++)
        {
            if (_menuPanel.GetChild(i).gameObject.activeSelf)
            {
                newBtnList.Add(_menuPanel.GetChild(i));
            }
        }

        if (!isMenuInit)
        {
            _menuBtnList = newBtnList;
            isMenuInit = true;
            isUpdateNum = true;
        }
        else if (_menuBtnList.Count != newBtnList.Count)
        {
            isUpdateNum = true;
            _menuBtnList = newBtnList;
        }

        // Every item goes back to the origin, the arrow is reset and the flag is cleared. If the
        // menu was open, OnTapMenu opens it again so the items take the new heights.
        if (isUpdateNum)
        {
            //Initも兼ねてメニュー更新
            bool IsOpen = this.isMenuOpen;
            //表示戻し
            for (int i = 0; i < _menuBtnList.Count; i++)
            {
                _menuBtnList[i].localPosition = Vector3.zero;
            }
            _menuButton.spriteName = "arrow_up";
            this.isMenuOpen = false;//メニュー初期化
            if (IsOpen)
            {
                OnTapMenu();
            }
        }
    }

    /// <summary>
    /// Requests the in-app shop list; a successful result is stamped and cached by
    /// OnSuccessIAPShop, and a failure only opens a dialog.
    /// </summary>
    private void GetIAPShop()
    {
        IAPServiceGenerated iapService = IAPServiceGenerated.New();
        iapService.GetShopList(OnSuccessIAPShop, (Metadata meta) =>
        {
            DialogWindow.Open("發生例外", "無法取得次數", null, null, null, false);
        });
    }

    /// <summary>
    /// Stamps the fetch date as yyyy/MM/dd and the time as an HHmm number. For example, 09:35
    /// becomes "0935", which parses to 935, and a failed parse leaves 0. VipAndIAPSetting compares
    /// these stamps to decide when to fetch the shop again.
    /// </summary>
    private void OnSuccessIAPShop(List<IAPShopData> shopData)
    {
        MyUserData.getIAPDate = DateTimeUtil.Now.ToString("yyyy/MM/dd");
        int tmpTime = 0;
        int.TryParse(DateTimeUtil.Now.ToString("HHmm"), out tmpTime);
        MyUserData.getIAPTime = tmpTime;
        MasterDataManager.iapShop = shopData;
        ShowIAPButton();
    }

    // The button shows while the shop has offers.
    private void ShowIAPButton()
    {
        // A null or empty shop list hides the button.
        _iAPButton.SetActive(MasterDataManager.iapShop != null && MasterDataManager.iapShop.Count > 0);
    }

    /// <summary>
    /// Requests purchase statuses on every VipAndIAPSetting call, whether or not the shop list came
    /// from the cache.
    /// </summary>
    private void GetIAPStatus()
    {
        IAPServiceGenerated iapService = IAPServiceGenerated.New();
        iapService.GetStatusList(OnSuccessIAPStatus, (Metadata meta) =>
        {
            DialogWindow.Open("發生例外", "無法取得次數", null, null, null, false);
        });
    }
    /// <summary>
    /// Static so it can update the shared _iapCaution: it converts the list into
    /// MasterDataManager.iapStatus and then re-evaluates the caution mark.
    /// </summary>
    private static void OnSuccessIAPStatus(List<IAPStatusData> statusData)
    {
        MasterDataManager.ConvertStatusDic(statusData);
        CheckHasRecieve();
    }

    /// <summary>
    /// Hides the mark when either the statuses or the shop list are missing. Otherwise it shows the
    /// mark as soon as any status dictionary holds the value 2 and stops looking; when none does,
    /// the mark keeps its current state.
    /// </summary>
    private static void CheckHasRecieve()
    {
        if (MasterDataManager.iapStatus == null)
        {
            _iapCaution.SetActive(false);
        }
        else if (MasterDataManager.iapShop == null || MasterDataManager.iapShop.Count == 0)
        {
            _iapCaution.SetActive(false);
        }
        else
        {
            var statusContinerValues = MasterDataManager.iapStatus.Values;
            foreach (var staValue in statusContinerValues)
            {
                if (staValue.ContainsValue(2))
                {
                    _iapCaution.SetActive(true);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A parameter of any other type leaves param null, which skips the game check, the page info
    /// and the popup flags, but the buttons, door, cutie and arrow below are still set up.
    /// </summary>
    public override void InitWithParam(object sceneParam)
    {
        MyPageResponse param = null;
        if (sceneParam is MyPageResponse)
        {
            param = (MyPageResponse)sceneParam;
        }

        // Before the tutorial is passed, event character buttons are forced off.
        bool isTutorial = !MyUserData.Instance.IsPassedTutorial();
        GameData.GameType inGameType = GameData.GameType.Normal;
        if (param != null)
        {
            // Also yields the running game's type, which selects the ground animation below.
            _inGame = this.CheckInGame(param.games, out inGameType);
            this.SetMyPageInfo(param);

            _isPopUpReview = param.isPopUpReview;

            // Enable_Line_Auth_V2: LINE認証v2 のフラグを確認
            if (ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Line_Auth_V2))
            {
                _isPopupTransfer = param.isPopUpTransfer;
            }
            else
            {
                _isPopupTransfer = false;
            }
        }

        // The number of event buttons also sets the cutie's position and whether the ground plays
        // the knock animation.
        int eventCharaCount = this.SetUpEventCharaButton(_inGame, isTutorial);
        this.SetGroundAnimation(_inGame, inGameType, eventCharaCount);

        if (MyUserData.Instance.isUnreadTeamTimeline)
        {
            this._teamChatUnreadRoot.SetActive(true);
            this._teamDoorSprite.spriteName = TEAM_DOOR_SPRITE_NAME_OPEN;
            _teamDoorSprite.MakePixelPerfect();
        }
        else
        {
            this._teamChatUnreadRoot.SetActive(false);
            this._teamDoorSprite.spriteName = TEAM_DOOR_SPRITE_NAME_CLOSE;
            _teamDoorSprite.MakePixelPerfect();
        }

        this.SetCutieButton();

        // Runs again here after SetGroundAnimation because the cutie branch of the arrow check
        // reads _cutieRoot's active state, which is only set by that call.
        this.UpdateTutorialArrowPosition();

        // The base runs last, after every widget above has been set.
        base.InitWithParam(sceneParam);
    }

    // override
    public override void InitAsync(Action onComplete)
    {

        SetupLevelAndName();
        SetupAbilityMeter();
        _avatarDisplay.LAvatarSetUp(MyUserData.Instance.mainPlayer, PlayerAvatarAnimation.AnimationName.Stand);
        var mainPlayerData = MyUserData.Instance.mainPlayer;
        this._playerWeatherDisplay.Setup(mainPlayerData.playerWeatherAttribute);
        this._playerWeatherDisplay.SetupSignboard(MyUserData.Instance.todayWeather);

        // Every listed widget is set to white and every listed object follows the flag below, so
        // these objects are hidden until the team select phase is passed and outside in-game
        // tutorials.
        var iColor = Color.white;
        bool enableNotPassedTeamSelectTutorialObject = true;
        bool enableUIPictureDesign = true;
        // The same condition turns banners off through SetupBanner.
        if (MyUserData.Instance.IsPassedTutorialPhase(TutorialPhaseLargeData.PhaseClass.TeamSelect) == false
            || (MyUserData.Instance.IsInGameTutorial()))
        {
            enableNotPassedTeamSelectTutorialObject = false;
            enableUIPictureDesign = false;
        }

        foreach (var tmpObj in _forceDisabledObjectsPassedTeamSelectTutorial)
        {
            tmpObj.SetActive(enableNotPassedTeamSelectTutorialObject);
        }
        foreach (var tmpPic in _forceDisabledColorsPassedTeamSelectTutorial)
        {
            tmpPic.color = iColor;
        }
        SetupBanner(enableUIPictureDesign);
        //チュートリアル用分岐
        if (!MyUserData.Instance.IsPassedTutorial())
        {
            //上から順に実行(後に実行したいものを上に記入)
            if (MyUserData.Instance.IsInFirstTutorial())
            {
                RegisterName(TutorialServiceGenerated.New().GetFirstTutorialState(), onComplete);
            }
            else if (MyUserData.Instance.IsInTutorialPhase(TutorialPhaseLargeData.PhaseClass.TeamSelect))
            {
                RegisterTeam(onComplete);
            }
            else if (!MyUserData.Instance.userTutorialPhase.isPassedGacha)
            {
                MyUserData.Instance.userTutorialPhase.isPassedGame = false;
                TutorialManager.Instance.ChangeCameraLayer();
                // Marks the before-practice checkpoint on the server. On success the first-time
                // story starts and the BGM changes; on failure base init still receives onComplete
                // before the error is handled.
                TutorialServiceGenerated.New().PassCheckPoint(TutorialService.CheckPoint.BeforePractice, () =>
                    {
                        StartFirstTimeTutorial();
                        ChangeBgm(onComplete);
                    },
                (Metadata metadata) => 
                {
                    base.InitAsync(onComplete);

                    SystemMessageManager.Instance.HandleError(metadata);
                });
            }
            else
            {
                CompleteTutorial();
                ChangeBgm(onComplete);
            }
            return;
        }

        // base.InitAsync runs only when the crossfade calls back, while the code below carries on
        // at once.
        ChangeBgm(onComplete);

        // At most one startup popup per call, in priority order: transfer, then today's news, then
        // review. For example, with a pending transfer and unread news, only the transfer popup
        // opens this time.
        if (!_isShowingPopupTransfer)
        {
            if (_isPopupTransfer)
            {
                _isShowingPopupTransfer = true;
                // Of the two callbacks, the first clears the transfer request and the second
                // clears the showing flag, so the popup is not opened twice while it is up.
                SnsTransferRecommendPopUpWindow.Param param = new SnsTransferRecommendPopUpWindow.Param(() =>
                {
                    _isPopupTransfer = false;
                }, () =>
                {
                    _isShowingPopupTransfer = false;
                });
                SceneManager.Instance.AddScene<SnsTransferRecommendPopUpWindow>(null, param);
            }
            else if (!MyUserData.Instance.shownTodayNews)
            {
                _isShowingTodayNews = true;
                // Closing the news dialog starts the auto-move coroutine by name, which is how
                // OnPressBanner and OnPageChangeBanner can stop it by the same name.
                TodayNewsDialogWindow.Param param = new TodayNewsDialogWindow.Param(() =>
                {
                    _isShowingTodayNews = false;
                    StartCoroutine("CoStartAutoMoveBanner");
                });
                SceneManager.Instance.AddScene<TodayNewsDialogWindow>(null, param);
            }
            else if (_isPopUpReview)
            {
                AppReviewPopUpWindow.Param param = new AppReviewPopUpWindow.Param(() =>
                {
                    _isPopUpReview = false;
                });
                SceneManager.Instance.AddScene<AppReviewPopUpWindow>(null, param);
            }
        }

         //S.15-005 Select ToolList
        GalleTec.API.SetToolListInfo(MyUserData.Instance.mainPlayer.name, "我們的甲子園");

        //AppleGuard S.15-05-01
        if (ApplicationLogic.Instance.isAppleGuard)
            _advertiseButton.SetActive(false);
        else
        {
            // -1 means no count has been fetched, so the server is asked. Otherwise the cached
            // count is shown and the button is shown only while views remain.
            if (MyUserData.Instance.GetAdCount == -1) // Sceeneの最初しか-1にしないので
            {
                CheckAdCount();
            }
            else
            {
                _countNumber.SetNumber(MyUserData.Instance.GetAdCount);
                if (MyUserData.Instance.GetAdCount <= 0)
                {
                    _advertiseButton.SetActive(false);
                }
                else
                {
                    _advertiseButton.SetActive(true);
                }
            }
        }
        // Runs for guarded and unguarded builds alike; the guard check inside hides the whole menu
        // panel.
        VipAndIAPSetting();

        //[Galletec] 購入ログ出力用のサーバID取得S,015-008-08-02,低(暫定版)
        MarketService marketService = MarketServiceGenerated.New();
        // A failed request only logs, and billingServerID keeps whatever value it already had.
        MarketServiceGenerated.OnSuccessServerID onSuccessPurchaseID = OnSuccessServerID;
        AbstractService.OnFailure onFailPurchaseID = (Metadata meta) =>
        {
            Debug.Log("Can't get serverid, ServerID is default");
        };
        marketService.PurchaseServerID(onSuccessPurchaseID, onFailPurchaseID);

    }
    /// <summary>
    /// Hides the shop button and then either fetches the shop again or shows it from cache. A fetch
    /// happens when none was made yet, when the last one was on another date, or when it was at or
    /// before 12:00 and the time is now 12:00 or later. For example, a fetch at 1030 and a check at
    /// 1215 refetch, while a fetch at 1300 is reused until the next day.
    /// </summary>
    private void VipAndIAPSetting()
    {
        SetMenuList();

        //S.12-033 Vipと時間をしらべて、１００円ガチャを表示するかを決める。
        if (ApplicationLogic.Instance.isAppleGuard)
            _menuPanel.gameObject.SetActive(false);

        int t = 0;
        int.TryParse(DateTimeUtil.Now.ToString("HHmm"), out t);
        _iAPButton.SetActive(false);
        if (MyUserData.getIAPDate == null || (MyUserData.getIAPDate != DateTimeUtil.Now.ToString("yyyy/MM/dd") || (MyUserData.getIAPTime <= 1200 && t >= 1200)))
        {
            GalleTec.Utilities.DebugLog(MyUserData.getIAPDate + "," + DateTimeUtil.Now.ToString("yyyy/MM/dd"));
            GetIAPShop();
        }
        else
        {
            ShowIAPButton();
            CheckHasRecieve();
        }
        GetIAPStatus();

         //GalleTec VIP
        if (hasOpenVip == false)
            OpenVipDialog();
    }

    /// <summary>
    /// Completion is deferred until the crossfade to the common BGM finishes, because
    /// base.InitAsync runs inside its callback.
    /// </summary>
    private void ChangeBgm(Action onComplete)
    {
        SoundManager.Instance.Crossfade(BgmId.Common, 1f, () =>
        {
            base.InitAsync(onComplete);
        });
    }

    /// <summary>
    /// ゲーム中かどうか
    /// </summary>
    private bool CheckInGame(List<GameData> games, out GameData.GameType gameType)
    {
        gameType = GameData.GameType.Normal;
        bool isInGame = false;
        GameData moreGame = null;

        // 逆順で走査(グループパスを等確認して飛ばす)
        if (games != null && games.Count > 0)
        {
            // Mathf.Max keeps the start index at 0 or above, and the count check above guarantees
            // at least one element.
            for (int i = Mathf.Max(games.Count - 1, 0); 0 <= i; i--)
            {
                GameData game = games[i];
                if (game.gameStatus > GameData.GameStatus.BeforeDecideStartingMember)
                {
                    moreGame = game;
                    break;
                }
            }
        }


        if (moreGame != null)
        {
            DateTime endDate = moreGame.GetEndAt();
            if (DateTimeUtil.Now < endDate)
            {
                if (GameData.GameStatus.EndGame > moreGame.gameStatus || !MyUserData.Instance.gameReadData.IsShownCompleteGame(moreGame))
                {
                    // gameType keeps the game's type even when the tutorial check below turns
                    // isInGame back to false.
                    gameType = moreGame.type;
                    isInGame = true;
                }
            }
        }

        if (!MyUserData.Instance.IsPassedTutorial())
        {
            isInGame = false;
        }
        return isInGame;
    }

    /// <summary>
    /// グラウンドアニメーションをセットアップ
    /// </summary>
    private void SetGroundAnimation(bool inGame, GameData.GameType gameType, int eventCharaCount)
    {
        bool unlock = MyUserData.Instance.IsPassedTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Mission);
        if (unlock)
        {
            this.SetGroundCutieButton(inGame, eventCharaCount);
        }
        else
        {
            this._cutieRoot.SetActive(false);
        }

        if (inGame)
        {
            this._groundAnimation.SetupGameWait();
            this._groundAnimation.PlayGameWait(gameType);
        }
        else if (MasterDataManager.currentSeason.IsInterleague())
        {
            this._groundAnimation.SetupInterleagueSeason();
            this._groundAnimation.PlayInterleagueSeason();
        }
        else
        {
            List<GroundAnimation.AnimationType> animTypes = new List<GroundAnimation.AnimationType>();
            if (eventCharaCount > 0)
            {
                animTypes.Add(GroundAnimation.AnimationType.Knock);
            }

            this._groundAnimation.Setup(null);
            this._groundAnimation.Play(animTypes);
        }
    }

    /// <summary>
    /// Chooses among the four cutie positions from the game flag and the event character count. For
    /// example, in a game with two event buttons the cutie goes to y 228, above both buttons.
    /// </summary>
    private void SetGroundCutieButton(bool isGame, int eventCharaCount)
    {
        _cutieRoot.SetActive(true);
        if (isGame && eventCharaCount == 0)
        {
            _cutieRoot.transform.Find(this._cutieSpriteName).localPosition = this._cutiePositionInGameAndNoEventChara;
        }
        else if (isGame && eventCharaCount == 1)
        {
            _cutieRoot.transform.Find(this._cutieSpriteName).localPosition = this._cutiePositionInGameAndEventChara;
        }
        else if (isGame && eventCharaCount > 1)
        {
            _cutieRoot.transform.Find(this._cutieSpriteName).localPosition = this._cutiePositionInGameAndFewEventChara;
        }
        else
        {
            _cutieRoot.transform.Find(this._cutieSpriteName).localPosition = this._cutiePositionOther;
        }
    }

    /// <summary>
    /// Reads the gift root's active state, so it has to run after SetMyPageInfo has toggled that
    /// root.
    /// </summary>
    private void SetGroundOwnerPosition()
    {
        if (!_giftUnreceivedRoot.activeSelf)
        {
            _ownerButtonController.transform.localPosition = _ownerPositionNoGiftCharaButton;
        }
        else
        {
            _ownerButtonController.transform.localPosition = _ownerPositionOther;
        }
    }

    /// <summary>
    /// Chains five steps: an opening talk, two talks replayed in the already open TalkLargeScene,
    /// the item animation, and a final talk opened anew. Each step calls onFinish when its talk or
    /// animation ends, and the Task then moves to the next step. One storyMaker is shared and
    /// NewStoryData clears it before each step. When every step is done, the flow moves on to the
    /// town scene.
    /// </summary>
    private void StartFirstTimeTutorial()
    {
        CharacterStoryMaker storyMaker = new CharacterStoryMaker(201, CharacterType.Cutie, CharacterStanding.Left);
        Task<object> task = new Task<object>();

        task.Add((Task<object>.Callbacks callbacks, object lastResult) =>
        {
            storyMaker.NewStoryData();
            storyMaker.AddSerif(Localization.instance.Get("tut_serif_my_page_first_times_1"), CharacterExpression.Anger);
            storyMaker.AddSerif(Localization.instance.Get("tut_serif_my_page_first_times_2"), CharacterExpression.Normal);
            TalkLargeScene.Open(storyMaker.GetStoryData(), null, () =>
            {
                callbacks.onFinish(Metadata.CreateSuccess());
            }, TalkSceneBase.CloseType.Manual);
        });

        task.Add((Task<object>.Callbacks callbacks, object lastResult) =>
        {
            storyMaker.NewStoryData();

            storyMaker.AddSerif(Localization.instance.Get("tut_serif_my_page_first_times_3"), CharacterExpression.Sad);

            string nextButtonLabelText = Localization.instance.Get("tut_button_my_page_first_times_1");
            TalkLargeScene scene = SceneManager.Instance.GetActiveScene<TalkLargeScene>();
            // Manual close with a labelled button: the step finishes only when the player presses
            // the next button.
            scene.Play(storyMaker.GetStoryData(), null, null, TalkSceneBase.CloseType.Manual, true, new Button.ButtonParamsForLabelText(nextButtonLabelText, null, () =>
            {
                callbacks.onFinish(Metadata.CreateSuccess());
            }));
        });

        task.Add((Task<object>.Callbacks callbacks, object lastResult) =>
        {
            storyMaker.NewStoryData();
            storyMaker.AddSerif(Localization.instance.Get("tut_serif_my_page_first_times_4"), CharacterExpression.Normal);
            storyMaker.AddSerif(Localization.instance.Get("tut_serif_my_page_first_times_5"), CharacterExpression.Normal);

            TalkLargeScene scene = SceneManager.Instance.GetActiveScene<TalkLargeScene>();
            scene.Play(storyMaker.GetStoryData(), null, () =>
            {
                callbacks.onFinish(Metadata.CreateSuccess());
            }, TalkSceneBase.CloseType.Auto);
        });

        task.Add((Task<object>.Callbacks callbacks, object lastResult) =>
        {
            this.PlayTutorialGetItemAnimation(() =>
            {
                callbacks.onFinish(Metadata.CreateSuccess());
            });
        });

        task.Add((Task<object>.Callbacks callbacks, object lastResult) =>
        {
            storyMaker.NewStoryData();
            storyMaker.AddSerif(Localization.instance.Get("tut_serif_my_page_first_times_6"), CharacterExpression.Normal);
            storyMaker.AddSerif(Localization.instance.Get("tut_serif_my_page_first_times_7"), CharacterExpression.Normal);

            StoryData storyData = storyMaker.GetStoryData();
            // The final button finishes the task, and Auto close lets the talk scene close itself.
            Button.ButtonParamsForLabelText buttonParams = new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_my_page_first_times_2"), null, () =>
            {
                callbacks.onFinish(Metadata.CreateSuccess());
            }, SeId.Button, false);
            TalkLargeScene.Open(storyData, null, null, TalkSceneBase.CloseType.Auto, true, buttonParams);
        });

        task.OnFinish(() =>
        {
            this.ChangeToTownScene();
        });
        task.Start();
    }

    /// <summary>
    /// Loads the constant tutorial game data and then the alternate data for the player's fielding
    /// position, in that order. Only when both succeed does it switch to TownScene through the
    /// loading screen; any failure goes to the error handler and the scene stays.
    /// </summary>
    private void ChangeToTownScene()
    {
        TutorialServiceGenerated.New().TutorialGameConstJson(() =>
        {
            TutorialServiceGenerated.New().TutorialGameAltJson(MyUserData.Instance.mainPlayer.fieldingPositionType, () =>
            {
                ChangeWithLoadingScene(typeof(TownScene), true);
            }, (Metadata meta) =>
            {
                SystemMessageManager.Instance.HandleError(meta);
            });
        }, (Metadata meta) =>
        {
            SystemMessageManager.Instance.HandleError(meta);
        });
    }

    /// <summary>
    /// 名前登録
    /// </summary>
    private void RegisterName(FirstTutorialState state, Action onComplete)
    {
        // autoCloseを使いたいのでAddSceneにしてません
        StoryData storyData = state.storyInfo.equipmentItemAfter;
        // When the talk completes, control goes to the user name registration scene.
        TalkBase.TalkCompleteDelegate onNextComplete = () =>
        {
            SceneManager.Instance.ChangeScene<RegisterUserNameScene>();
        };
        var buttonParams = new Button.ButtonParamsForLabelText(Localization.instance.Get("tut_button_mypage_equipment_item_after"), null, null, SeId.Button);
        TalkLargeScene.Open(storyData, onNextComplete, null, TalkSceneBase.CloseType.Auto, true, buttonParams);

        // Started alongside the talk, so base init completes while the story is still on screen.
        ChangeBgm(onComplete);
    }

    /// <summary>
    /// Sends the player's avatar id for the team select step. On success the team select talks
    /// start and the BGM changes; on failure base init still receives onComplete before the error
    /// is handled.
    /// </summary>
    private void RegisterTeam(Action onComplete)
    {
        TutorialServiceGenerated.New().TutorialTeamSelectJson(MyUserData.Instance.mainPlayer.avatarId, () =>
        {
            StartSelectTeamSerif();
            ChangeBgm(onComplete);
        }, (Metadata metadata) =>
        {
            base.InitAsync(onComplete);

            SystemMessageManager.Instance.HandleError(metadata);
        });
    }

    /// <summary>
    /// Four talks from the team select state run in order. The first opens the talk scene and the
    /// rest replay in it, and the last uses Auto close and finishes from its completion callback
    /// rather than from a button. When all four are done, the scene changes to
    /// RegisterFarmsSelectScene.
    /// </summary>
    private void StartSelectTeamSerif()
    {
        SelectTeamTutorialState state = TutorialServiceGenerated.New().GetSelectTeamTutorialState();

        Task<object> task = new Task<object>();

        task.Add((Task<object>.Callbacks callbacks, object lastResult) =>
        {
            string nextLabelText = Localization.instance.Get("tut_button_before_game_rankup_after");
            TalkLargeScene.Open(state.storyInfo.rankUpAfter, null, null, TalkSceneBase.CloseType.Manual, true, new Button.ButtonParamsForLabelText(nextLabelText, null, () =>
            {
                callbacks.onFinish(Metadata.CreateSuccess());
            }));
        });

        task.Add((Task<object>.Callbacks callbacks, object lastResult) =>
        {
            string nextLabelText = Localization.instance.Get("tut_button_prepair_for_game");
            TalkLargeScene scene = SceneManager.Instance.GetActiveScene<TalkLargeScene>();
            scene.Play(state.storyInfo.prepairForGame, null, null, TalkSceneBase.CloseType.Manual, true, new Button.ButtonParamsForLabelText(nextLabelText, null, () =>
            {
                callbacks.onFinish(Metadata.CreateSuccess());
            }));
        });

        task.Add((Task<object>.Callbacks callbacks, object lastResult) =>
        {
            string nextLabelText = Localization.instance.Get("tut_tutton_quest_team_name");
            TalkLargeScene scene = SceneManager.Instance.GetActiveScene<TalkLargeScene>();
            scene.Play(state.storyInfo.questTeamName, null, null, TalkSceneBase.CloseType.Manual, true, new Button.ButtonParamsForLabelText(nextLabelText, null, () =>
            {
                callbacks.onFinish(Metadata.CreateSuccess());
            }));
        });

        task.Add((Task<object>.Callbacks callbacks, object lastResult) =>
        {
            string nextLabelText = Localization.instance.Get("tut_tutton_quest_team_name_again");
            TalkLargeScene scene = SceneManager.Instance.GetActiveScene<TalkLargeScene>();
            scene.Play(state.storyInfo.questTeamNameAgain, () =>
            {
                callbacks.onFinish(Metadata.CreateSuccess());
            }, null, TalkSceneBase.CloseType.Auto, true, new Button.ButtonParamsForLabelText(nextLabelText, null, null, SeId.Button));
        });

        task.OnFinish(() =>
        {
            SceneManager.Instance.ChangeScene<RegisterFarmsSelectScene>(null, true);
        });
        task.Start();
    }

    /// <summary>
    /// Fills the news, mail and gift badges, the team ranking block, the season panel and the owner
    /// button from the response and the cached user data. It then places the owner button and the
    /// tutorial arrow, which both depend on the states set earlier in this method.
    /// </summary>
    private void SetMyPageInfo(MyPageResponse content)
    {
        MyUserData muData = MyUserData.Instance;

        //お知らせ
        int newsUnreadCount = muData.newsData.GetUnreadNewsCount();
        if (newsUnreadCount > 0)
        {
            _newsUnreadRoot.SetActive(true);
            _newsReadRoot.SetActive(false);
            _newsUnreadCount.SetNumber(newsUnreadCount);
        }
        else
        {
            _newsUnreadRoot.SetActive(false);
            _newsReadRoot.SetActive(true);
        }

        //メール
        int mailUnreadCount = muData.mailData.GetUnreadMailCount(MailService.Category.All);
        if (mailUnreadCount > 0)
        {
            _mailUnreadRoot.SetActive(true);
            _mailReadRoot.SetActive(false);
            // Counts of 1000 or more show the fixed text "999+". For example, 999 shows as 999 and
            // 1000 shows as "999+".
            if (mailUnreadCount < 1000)
            {
                _mailUnreadCount.SetNumber(mailUnreadCount);
            }
            else
            {
                _mailUnreadCount.SetNumberFormat("999+");
            }
        }
        else
        {
            _mailUnreadRoot.SetActive(false);
            _mailReadRoot.SetActive(true);
        }

        //ギフト
        bool hasGift = false;
        // The gift count is written only when the footer has gift info. Without it, hasGift stays
        // false and the root hides, so a stale number is never seen.
        if (content.footerInfo != null && content.footerInfo.gift != null)
        {
            hasGift = content.footerInfo.gift.hasGift;
            _giftUnreceivedCount.SetNumber(content.footerInfo.gift.giftAmount);
        }
        _giftUnreceivedRoot.SetActive(hasGift);

        #region チームメンバーランキング
        bool teamMemberRankingEnabled = content.teamMemberRanking != null;
        _teamRankingDataRoot.SetActive(teamMemberRankingEnabled);
        _teamRankingDataNoneRoot.SetActive(!teamMemberRankingEnabled);

        if (teamMemberRankingEnabled)
        {
            FieldingPositionType positionType = muData.mainPlayer.fieldingPositionType;

            _teamRankingPositionType.text = positionType.GetName();
            long rank = content.teamMemberRanking.rank;

            // Top three ranks use the sprite. Other ranks use digits, coloured with the top colour
            // while the rank is within the position's starting member count. For example, if that
            // count were 5, rank 5 would get the top colour and rank 6 the normal one.
            if (rank <= TEAM_MEMBER_RANKING_TOP_RANK_BORDER)
            {
                _teamRankingTopRank.spriteName = String.Format(TEAM_MEMBER_RANKING_TOP_RANK_SPRITE_NAME_FORMAT, content.teamMemberRanking.rank);
                _teamRankingTopRank.MakePixelPerfect();
                _teamRankingTopRank.gameObject.SetActive(true);
                _teamRankingRank.gameObject.SetActive(false);
            }
            else
            {
                Color rankNumberColor;
                if (rank <= positionType.GetNumStartingMember())
                {
                    rankNumberColor = TEAM_MEMBER_RANKING_TOP_RANK_NUMBER_COLOR;
                }
                else
                {
                    rankNumberColor = TEAM_MEMBER_RANKING_RANK_NUMBER_COLOR;
                }
                _teamRankingRank.color = rankNumberColor;
                _teamRankingRank.SetNumber(content.teamMemberRanking.rank);
                _teamRankingTopRank.gameObject.SetActive(false);
                _teamRankingRank.gameObject.SetActive(true);
            }

            int statusLabelPixel;
            Color statusLabelColor;
            string tokenKey;

            // When the team has the members a game needs, the label reads in or out of the
            // starting lineup at pixel size 16; otherwise it shows the lack-member text in its own
            // colour at pixel size 14.
            if (muData.CheckMembersRequiredForGame())
            {
                statusLabelPixel = TEAM_MEMBER_RANKING_STATUS_NONE_LACK_MEMBER_PIXEL;
                if (rank <= positionType.GetNumStartingMember())
                {
                    statusLabelColor = TEAM_MEMBER_RANKING_STATUS_IN_STARTING_MEMBER_COLOR;
                    tokenKey = "mypage_team_member_ranking_status_in_starting_member";
                }
                else
                {
                    statusLabelColor = TEAM_MEMBER_RANKING_STATUS_OUT_STARTING_MEMBER_COLOR;
                    tokenKey = "mypage_team_member_ranking_status_out_starting_member";
                }
            }
            else
            {
                statusLabelPixel = TEAM_MEMBER_RANKING_STATUS_LACK_MEMBER_PIXEL;
                statusLabelColor = TEAM_MEMBER_RANKING_STATUS_LACK_MEMBER_COLOR;
                tokenKey = "mypage_team_member_ranking_status_lack_member";
            }

            BitmapFontLabelSupporter supporter = _teamRankingStatusLabel.GetComponent<BitmapFontLabelSupporter>();
            if (supporter == null) supporter = _teamRankingStatusLabel.gameObject.AddComponent<BitmapFontLabelSupporter>(); // the label's prefab carries one
            supporter.SetPixel(statusLabelPixel);
            _teamRankingStatusLabel.color = statusLabelColor;
            _teamRankingStatusLabel.text = Localization.instance.Get(tokenKey);
        }
        #endregion

        _seasonViewController.SetData(
            seasonData: content.currentSeason,
            blockData: muData.GetBlockData(),
            currentRank: content.teamRank,
            games: content.games,
            koshienSpot: content.koshienSpot,
            koshienTeamData: content.koshienEntryTeam);

        if (content.footerInfo != null)
        {
            // Without a footer the owner button is set up with no mission progresses.
            this._ownerButtonController.SetGroundOwnerButton(content.footerInfo.userMissionProgresses);
        }
        else
        {
            this._ownerButtonController.SetGroundOwnerButton(null);
        }
        // Runs after the gift root and owner button are set, and the arrow check after it reads
        // the owner button's active state.
        this.SetGroundOwnerPosition();
        this.UpdateTutorialArrowPosition();
    }

    /// <summary>
    /// isAppleGuard or useBanner being false hides the pager and banner area. Otherwise, beginners
    /// see MyPage and beginners-only banners, everyone else sees MyPage and other-than-beginners
    /// banners, and an empty result also hides the area. Auto-move is not started here but by the
    /// page change, press release or news close callbacks.
    /// </summary>
    private void SetupBanner(bool useBanner)
    {
        //AppleGuard
        if (ApplicationLogic.Instance.isAppleGuard)
        {
            _pagerRoot.SetActive(false);
            _bannerRoot.SetActive(false);
            return;
        }
        List<BannerLargeData> banners = null;

        #region バナーデータ
        if (useBanner)
        {
            banners = MasterDataManager.GetBanners();
            // 初心者のときは初心者用バナーだけ出す
            if (MyUserData.Instance.isBeginner)
            {
                banners = banners.FindAll((BannerLargeData banner) =>
                {
                    return banner.type == BannerLargeData.BannerType.MyPage || banner.type == BannerLargeData.BannerType.MyPageBeginnersOnly;
                });
            }
            else
            {
                banners = banners.FindAll((BannerLargeData banner) =>
                {
                    return banner.type == BannerLargeData.BannerType.MyPage || banner.type == BannerLargeData.BannerType.MyPageOtherThanBeginners;
                });
            }
        }
        #endregion
        if (banners != null && banners.Count > 0)
        {
            this._bannerRoot.SetActive(true);
            this._pagerRoot.SetActive(true);
            var contentParams = new List<BannerPageContent.PageContentParam>();
            foreach (BannerLargeData banner in banners)
            {
                contentParams.Add(new BannerPageContent.PageContentParam(banner, OnBannerClick));
            }
            this._pageManager.SetAsync(contentParams.ToArray());

        }
        else
        {
            this._pagerRoot.SetActive(false);
            this._bannerRoot.SetActive(false);
        }
    }

    /// <summary>
    /// バナーの自動遷移を設定
    /// </summary>
    private IEnumerator CoStartAutoMoveBanner()
    {
        // バナー表示されて数秒後に自動で次のページに移動
        yield return new WaitForSeconds(DELAY_AUTO_MOVE_BANNER);
        this.MoveBannerNext();
    }

    /// <summary>
    /// 次のページへ移動する
    /// </summary>
    private void MoveBannerNext()
    {
        if (this.gameObject.activeSelf && !_pageManager.isMoving)
        {
            if (_pageManager.CurrentPage < _pageManager.TotalPage - 1)
            {
                _pageManager.NextPage();
            }
            else
            {
                _pageManager.GoTo(0);
            }
        }
    }

    /// <summary>
    /// Holding a banner stops the timer and releasing it starts a fresh one, so the delay counts
    /// from the release.
    /// </summary>
    private void OnPressBanner(bool pressed)
    {
        if (this._isShowingTodayNews) { return; }
        if (pressed)
        {
            this.StopCoroutine("CoStartAutoMoveBanner");
        }
        else
        {
            this.StartCoroutine("CoStartAutoMoveBanner");
        }
    }

    /// <summary>
    /// The timer restarts on every page change when there is more than one page, so a single banner
    /// never auto-moves. _bannerShowedIndex only grows and stays within the page count; for
    /// example, pages 0, 1, 0 leave it at 1.
    /// </summary>
    private void OnPageChangeBanner(int page)
    {
        if (this._isShowingTodayNews) { return; }
        if (_pageManager.TotalPage > 1)
        {
            this.StopCoroutine("CoStartAutoMoveBanner");
            this.StartCoroutine("CoStartAutoMoveBanner");
        }

        if (page > _bannerShowedIndex && page < _pageManager.Pages.Count)
        {
            _bannerShowedIndex = page;
        }
    }

    /// <summary>
    /// Does nothing without a main player, and shows an empty team name when the user has no team.
    /// </summary>
    private void SetupLevelAndName()
    {
        MyUserData myUserData = MyUserData.Instance;

        if (myUserData.mainPlayer == null)
        {
            return;
        }

        _rankNumber.SetNumber(myUserData.mainPlayer.rank);
        _charaName.text = myUserData.mainPlayer.name;
        _charaPositionType.spriteName = SpriteNameUtil.GetPositionTypeIconSpriteName(37, myUserData.mainPlayer.fieldingPositionType);
        _charaPositionType.MakePixelPerfect();

        if (myUserData.team != null)
        {
            _teamName.text = myUserData.team.fullName;
        }
        else
        {
            _teamName.text = string.Empty;
        }

    }

    /// <summary>
    /// Each meter shows one practice ability's gauge, maximum, level and upper limit. The player's
    /// upper ability bonus is added to every upper limit; for example, an upper of 50 with a bonus
    /// of 5 shows 55.
    /// </summary>
    private void SetupAbilityMeter()
    {
        List<AbilityType> indexes = MyUserData.Instance.mainPlayer.positionData.abilityTypesForPractice;
        PlayerLargeData player = MyUserData.Instance.mainPlayer;
        int upperAbilityBonus = player.GetUpperAbilityBonus();
        for (int i = 0; i < this._abilityMeters.Length; i++)
        {
            AbilityType type = indexes[i];
            _abilityMeters[i].Setup(
                abilityGauge: player.GetAbilityGauge(type),
                abilityGaugeMax: player.GetAbilityGaugeMaxScale(type),
                abilityType: type,
                abilityLevel: player.GetAbilityValue(type),
                abilityUpper: player.GetUpperAbility(type) + upperAbilityBonus
                );
        }
    }

    /// <summary>
    /// Chooses the button state in priority order: a growth item whose current condition is
    /// non-zero gives the bad state, a growth item no longer in progress gives the clear state, and
    /// everything else gives the normal state. The first frame is the state prefix followed by "0",
    /// and the animation's prefix changes only after the cutie asset finishes loading successfully.
    /// </summary>
    private void SetCutieButton()
    {
        string cutieConditionSpritePrefix;

        MyUserData myUserData = MyUserData.Instance;
        UserCutieGrowthItemProgressData userCutieGrowthItemProgress = myUserData.userCutieGrowthItemProgress;

        string spriteName;

        if ((userCutieGrowthItemProgress != null) && userCutieGrowthItemProgress.cutieGrowthItemId.HasValue && userCutieGrowthItemProgress.GetCurrentCondition() != 0)
        {
            spriteName = SpriteNameUtil.CutieButtonBadSpritePrefix + "0";
            cutieConditionSpritePrefix = SpriteNameUtil.CutieButtonBadSpritePrefix;

            _cutieBadCondition.SetActive(true);
            _cutieFinishItem.SetActive(false);
        }
        else if ((userCutieGrowthItemProgress != null) && userCutieGrowthItemProgress.cutieGrowthItemId.HasValue && !userCutieGrowthItemProgress.IsProgress())
        {
            spriteName = SpriteNameUtil.CutieButtonClearSpritePrefix + "0";
            cutieConditionSpritePrefix = SpriteNameUtil.CutieButtonClearSpritePrefix;

            _cutieBadCondition.SetActive(false);
            _cutieFinishItem.SetActive(true);
        }
        else
        {
            spriteName = SpriteNameUtil.CutieButtonNormalSpritePrefix + "0";
            cutieConditionSpritePrefix = SpriteNameUtil.CutieButtonNormalSpritePrefix;

            _cutieBadCondition.SetActive(false);
            _cutieFinishItem.SetActive(false);
        }

        if ((_cutieButtonSprite != null) && (myUserData.GetCurrentCutieData() != null))
        {
            // The asset bundle is chosen by the current cutie's id, and the load completes
            // asynchronously.
            AssetInfo assetInfo = AssetInfo.FromCutieId(Obtero.Models.Data.MyUserData.Instance.GetCurrentCutieData().id);
            _cutieButtonSprite.Show(assetInfo.AssetBundleName, assetInfo.AssetName, spriteName).OnCompleted(operation =>
            {
                if (operation.Success)
                {
                    if (_cutieButtonAnimation != null)
                    {
                        _cutieButtonAnimation.namePrefix = cutieConditionSpritePrefix;
                    }
                }
            });
        }
    }

    /// <summary>
    /// バナーがクリックされた時の処理
    /// </summary>
    private void OnBannerClick(BannerLargeData banner)
    {
        // Clicks with no banner data are ignored; otherwise the banner's link is passed to
        // OpenLink.
        if (banner == null)
        {
            return;
        }
        OpenLink(banner.link);
    }

    private void OnPresentButtonClick()
    {
        SceneManager.Instance.ChangeScene<GiftBoxScene>();
    }

    private void OnLockerButtonClick()
    {
        // During the first tutorial, the tutorial layer is reverted and the spotlight hidden
        // before leaving the scene.
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            TutorialManager.Instance.RevertLayer();
            TutorialManager.Instance.spotlight.Hide();
        }

        SceneManager.Instance.ChangeScene<LockerScene>();
    }

    private void OnTeamClick()
    {
        SceneManager.Instance.ChangeScene<TeamBoardScene>();
    }

    private void OnNewsButtonClick()
    {
        SceneManager.Instance.ChangeScene<NewsScene>();
    }

    private void OnShowAllMailClick()
    {
        SceneManager.Instance.ChangeScene<RecentMailScene>();
    }

    private void OnTapGotoProfile()
    {
        SceneManager.Instance.ChangeScene<CharaListScene>();
    }

    private void OnTapGotoTeamPlayerRanking()
    {
        SceneManager.Instance.ChangeScene<TeamMemberRankingScene>();
    }

    private void OnTapCutie()
    {
        SceneManager.Instance.ChangeScene<CutieTopScene>();
    }

    private void OnTapInterleaguePair()
    {
        // Uses the same destination rules as the sweeping girl button.
        this.OnTapSweepingGirl();
    }

    private void OnTapWeatherBoard()
    {
        SceneManager.Instance.ChangeScene<WeeklyWeatherReportScene>();
    }

    private void OnTapSweepingGirl()
    {
        // Outside a game while Koshien is open, the current season and the user's league are
        // written into the game state's Koshien data, which the block scene then uses. Otherwise
        // the game top scene opens.
        if (!_inGame && MasterDataManager.currentSeason.isKoshienOpen)
        {
            GameState gameState = GameServiceGenerated.New().GetState();
            KoshienData koshienData = gameState.koshienData;
            koshienData.seasonId = MasterDataManager.currentSeason.id;
            koshienData.leagueId = MyUserData.Instance.league.id;
            SceneManager.Instance.ChangeScene<KoshienBlockScene>();
        }
        else
        {
            SceneManager.Instance.ChangeScene<GameTopScene>();
        }
    }
    /// <summary>
    /// Detaches the pager callbacks and releases the large avatar before the base teardown runs.
    /// </summary>
    public override void Format()
    {
        this._pageManager.onPageChange = null;
        this._pageManager.onPress = null;

        if (this._avatarDisplay.playerLargeAvatar != null)
        {
            this._avatarDisplay.playerLargeAvatar.Release();
        }
        base.Format();
    }

    private void OnFBRequestButtonClick()
    {
        // Starts the social login flow.
        GalletecFb.Instance.OnFbLogin();
    }

    private void OnTapIAPShop()
    {
        SceneManager.Instance.ChangeScene<IAPShopTopScene>();
    }

    /// <summary>
    /// イベントキャラを表示するかを取得
    /// </summary>
    private int SetUpEventCharaButton(bool inGame, bool forceDisabled)
    {
        List<EventLargeData> filteredEvents = new List<EventLargeData>();
        if (!forceDisabled)
        {
            foreach (EventLargeData data in MasterDataManager.GetCurrentEvents())
            {
                if (data.isShowGround)
                {
                    filteredEvents.Add(data);
                    if (filteredEvents.Count >= MAX_MY_PAGE_CHARA_BUTTON)
                    {
                        break;
                    }
                }
            }
        }

        //キャラボタンの場所を取得
        MyPageCharaButtonRootInfo btnRootInfo = inGame ? this._myPageCharaButtonRootsInGame : this._myPageCharaButtonRoots;
        List<Transform> charaRoots = btnRootInfo.GetRoots(filteredEvents.Count);

        //リスト作る
        if (filteredEvents.Count > 1)
        {
            // With two buttons, a campaign event always takes the first slot.
            EventLargeData campaignEvent = filteredEvents.Find((a) => a.type == Obtero.Const.EventType.Campaign);
            if (campaignEvent != null)
            {
                filteredEvents.Remove(campaignEvent);
                filteredEvents.Insert(0, campaignEvent);
            }
        }

        //オブジェクト削除
        foreach (var charaButton in _myPageCharaButtonControllers)
        {
            // The old buttons are destroyed and the list is cleared before new ones are made, so a
            // repeated setup replaces them.
            UnityEngine.Object.Destroy(charaButton.gameObject);
        }

        _myPageCharaButtonControllers.Clear();

        //新しく作ってそこにいれる
        for (int i = 0; i < filteredEvents.Count; i++)
        {
            MyPageCharaButtonController charaButton = NGUITools.AddChild<MyPageCharaButtonController>(charaRoots[i].gameObject);
            charaButton.SetUpAssetCharaButton(filteredEvents[i].id);
            _myPageCharaButtonControllers.Add(charaButton);
        }

        // During interleague and outside a game, a single button is moved 200 units right.
        if (MasterDataManager.currentSeason.IsInterleague() && !inGame && _myPageCharaButtonControllers.Count == 1)
        {
            _myPageCharaButtonControllers[0].transform.localPosition += _charaButtonAdditionalLocalPosition;
        }

        return filteredEvents.Count;
    }

    /// <summary>
    /// Plays a one-line completion talk and then refreshes the user info. That step finishes with
    /// the metadata on both success and failure. After the server marks the tutorial complete, the
    /// tutorial layer and arrow are cleared and the my-page data is requested again, whose bonus
    /// data chooses a follow-up scene.
    /// </summary>
    private void CompleteTutorial()
    {
        Task<object> task = new Task<object>();

        task.Add((Task<object>.Callbacks callbacks, object lastResult) =>
        {
            CharacterStoryMaker storyMaker = new CharacterStoryMaker(201, CharacterType.Cutie, CharacterStanding.Right);
            storyMaker.AddSerif(Localization.instance.Get("tut_serif_complete_1"), CharacterExpression.Normal);

            TalkLargeScene.Open(storyMaker.GetStoryData(), null, () =>
            {
                callbacks.onFinish(Metadata.CreateSuccess());
            }, TalkSceneBase.CloseType.Auto);
        });

        task.Add((Task<object>.Callbacks callbacks, object lastResult) =>
        {
            UserServiceGenerated.New().Userinfo((Metadata meta) =>
            {
                callbacks.onFinish(meta);
            }, (Metadata meta) =>
            {
                callbacks.onFinish(meta);
            });
        });

        task.OnFinish(() =>
        {
            TutorialServiceGenerated.New().CompleteTutorial(() =>
            {
                TutorialManager.Instance.RevertLayer();
                _tutorialArrow.SetActive(false);

                MyPageServiceGenerated.New().MyPage(Config.osType, !MyUserData.Instance.shownTodayNews, (MyPageResponse content) =>
                {
                    // Bonuses are shown only when the first bonus entry has login bonuses. A
                    // normal or unknown campaign opens the cumulative scene when cumulative data
                    // exists and the plain scene otherwise, and any other campaign type opens the
                    // beginner scene. Each follow-up scene removes this one when it closes.
                    if (content.bonuses != null && content.bonuses.Count > 0 && content.bonuses[0].loginBonuses.Count > 0)
                    {
                        LoginCampaignLargeData loginCampaign = MasterDataManager.GetLoginCampaign(content.bonuses[0].userLogin.loginCampaignId);
                        if (loginCampaign == null || loginCampaign.type == (int)LoginCampaignLargeData.LoginCampaignType.Normal)
                        {
                            if (content.cumulativeLoginBonus == null || content.cumulativeLoginBonus.cumulativeLoginBonus == null)
                            {
                                SceneManager.Instance.AddScene<LoginBonusScene>(() =>
                                {
                                    this.Remove(false);
                                }, content);
                            }
                            else
                            {
                                SceneManager.Instance.AddScene<CumulativeLoginBonusScene>(() =>
                                {
                                    this.Remove(false);
                                }, content);
                            }
                        }
                        else
                        {
                            SceneManager.Instance.AddScene<BeginnerLoginBonusScene>(() =>
                            {
                                this.Remove(false);
                            }, content);
                        }
                    }
                    else if (MyUserData.Instance.headIncentiveId > 0)
                    {
                        SceneManager.Instance.AddScene<ExtraIncentiveScene>(() =>
                        {
                            this.Remove(false);
                        });
                    }
                }, (Metadata metadata) =>
                {
                    SystemMessageManager.Instance.HandleError(metadata);
                });
            }, (Metadata meta) =>
            {
                SystemMessageManager.Instance.HandleError(meta);
            });
        });

        // The camera layer change and the arrow come first, so they are in place while the
        // completion talk shows. UpdateTutorialArrowPosition hides the arrow again unless a phase
        // condition places it.
        TutorialManager.Instance.ChangeCameraLayer();
        _tutorialArrow.SetActive(true);
        this.UpdateTutorialArrowPosition();
        task.Start();
    }

    /// <summary>
    /// チュートリアル中のアイコンを更新する
    /// </summary>
    private void UpdateTutorialArrowPosition()
    {
        _tutorialArrow.SetActive(false);

        // ミッション探して終了
        if (MyUserData.Instance.IsInTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.FirstMission)
            && this._ownerButtonController.gameObject.activeSelf)
        {
            _tutorialArrow.SetActive(true);
            _tutorialArrow.transform.parent = _ownerArrowPos.transform;
            _tutorialArrow.transform.localPosition = Vector3.zero;
        }

        // キューティー探して終了
        if (MyUserData.Instance.IsInTutorialExpansionPhase(TutorialPhaseLargeData.ExpansionPhaseClass.Cutie)
            && _cutieRoot.activeSelf)
        {
            _tutorialArrow.SetActive(true);
            _tutorialArrow.transform.parent = _cutieArrowPos.transform;
            _tutorialArrow.transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Plays a video ad, and OnAdCallBack receives the result.
    /// </summary>
    public void OnTapAdClick()
    {
        Debug.Log("Click AD Btn");
        GalleTec.ADAPI.ShowVideoAd("YOUR_ADMOB_AD_UNIT_ID", OnAdCallBack, ADAPI.CallbackType.MyPageMainScene);
    }

    /// <summary>
    /// A watched video asks the server for the reward. A video the player closed (error "Ad Close")
    /// only logs, and any other failure shows the ad-miss screen.
    /// </summary>
    void OnAdCallBack(bool isSuccess, object userdata)
    {

        if (isSuccess)
        {
            GalleTec.Utilities.DebugLog("Show AdVideo Success");
            // 動画が見れなかったらそのままで！
            AdServiceGenerated.New().SendReward((int)AdService.AdType.Movie, OnSuccessSendReward, meta =>
            {
                DialogWindow.Open(Localization.instance.Get("reward_fail_title"), Localization.instance.Get("reward_fail_message"), null, null, null, false);
            });
        }
        else
        {
            if (GalleTec.ADAPI.GetVideoAdRewardInfo().error == "Ad Close")
            {
                GalleTec.Utilities.DebugLog("Close Ad By MySelf");
            }
            else
            {
                GalleTec.Utilities.DebugLog("Show AdVideo failed");
                LoadingManager.Instance.ShowAdMiss(this);
            }
        }
    }

    /// <summary>
    /// Caches the remaining count and shows the reward dialog. With views left, the localized
    /// remaining-count line is appended after a newline; for example, with 2 left it reads message
    /// plus the line formatted with 2. When the count reaches 0, pressing OK hides both ad buttons
    /// and rebuilds the menu.
    /// </summary>
    private void OnSuccessSendReward(string message, int todayRemainingTimes)
    {
        MyUserData.Instance.GetAdCount = todayRemainingTimes;
        string viewMessage = string.Empty;
        //先にラベルを変更してあげないと回数が変わらない。
        _countNumber.SetNumber(todayRemainingTimes);
        if (todayRemainingTimes > 0)
        {
            viewMessage = message + "\n" + string.Format(Localization.instance.Get("ad_reward_message"), todayRemainingTimes.ToString());
        }
        else
        {
            viewMessage = message;
        }
        DialogWindow.Open(Localization.instance.Get("ad_reward_title"), viewMessage, new Button.ButtonParams(Button.CommonButtonSpriteName.Ok, () =>
        {
            if (todayRemainingTimes <= 0)
            {
                _advertiseButton.SetActive(false);
                _advertiseButtonIAP.SetActive(false);
                SetMenuList();
            }
        }));
    }

    /// <summary>
    /// Kept on the user data for purchase logging.
    /// </summary>
    void OnSuccessServerID(string billingID)
    {
        MyUserData.Instance.billingServerID = billingID;
    }

    /// <summary>
    /// Shows the server's VIP reward message as a plain dialog.
    /// </summary>
    void OnSuccessVipReward(string message, int todayRemainingTimes)
    {
        //通常処理
        DialogWindow.Open(Localization.instance.Get("ad_reward_title"), message);
    }

    /// <summary>
    /// Reopens the VIP dialog while views remain; otherwise it writes ns_vip_status as 1 to the
    /// persisted preferences.
    /// </summary>
    void OnSuccessVipCount(int todayTotalTimes, int todayRemainingTimes)
    {
        if (todayRemainingTimes > 0)
        {
            OpenVipDialog();
        }
        else
        {
            //これがないと消えない。ほぼまれ。
            StickyPlayerPrefs.SetInt("ns_vip_status", 1);
        }
    }

    /// <summary>
    /// The flag is set before the dialog opens, so a later VipAndIAPSetting call in this scene does
    /// not open it again.
    /// </summary>
    void OpenVipDialog()
    {
        hasOpenVip = true;
        GalleTec.API.VIPDialog(1, OnDialogCallBack);
    }

    /// <summary>
    /// On success the VIP dialog reward is sent to the server and its message shown; a failure only
    /// logs the VIP error code.
    /// </summary>
    void OnDialogCallBack(bool isSuccess, object userData)
    {
        if (isSuccess)
        {
            GalleTec.Utilities.DebugLog("Is Success");
            AdServiceGenerated.New().SendReward((int)AdService.AdType.VipDialog, OnSuccessVipReward, meta =>
            {
                DialogWindow.Open(Localization.instance.Get("reward_fail_title"), Localization.instance.Get("reward_fail_message"), null, null, null, false);
            });
        }
        else
        {
            GalleTec.Utilities.DebugLog("VIP_CODE :" + GalleTec.API.GetVipInfo().errorCode);
        }
    }

    #region チュートリアルでのアイテムゲット演出
    /// <summary>
    /// The clear shield blocks input for the whole animation, and the coroutine starts only once
    /// the shield is displayed.
    /// </summary>
    private void PlayTutorialGetItemAnimation(Action onComplete)
    {
        ShieldManager.Instance.DisplayClearShield(() =>
        {
            this.StartCoroutine(this.CoPlayTutorialGetItemAnimation(onComplete));
        });
    }

    /// <summary>
    /// Waits frame by frame until the animation's completion callback clears the flag, then
    /// destroys the animation. onComplete, which may be null, runs after the shield is hidden.
    /// </summary>
    private IEnumerator CoPlayTutorialGetItemAnimation(Action onComplete)
    {
        bool isPlayingAnimation = true;

        var getItemAnimation = (TutorialGetItemAnimation)this._tutorialGetItemAnimation.animation;
        getItemAnimation.Play(() =>
        {
            isPlayingAnimation = false;
        });

        while (isPlayingAnimation)
        {
            yield return null;
        }

        this._tutorialGetItemAnimation.DestroyAnimation();

        ShieldManager.Instance.HideClearShield(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }
    #endregion
}
