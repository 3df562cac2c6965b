/*
 * Drives the gacha detail screen: a banner, pitcher and fielder lists, and an optional
 * explanation, switched by a footer tab bar. InitAsync fetches the detail for the group given to
 * InitWithParam and sorts both lists. SetUp picks a two- or three-tab bar by whether an
 * explanation exists and grows the panels when there is no banner image. Each branch of SetUp ends
 * by calling base.InitAsync once the explanation and banner have loaded. StartScene shows the
 * saved position's tab, and OnSelectTab swaps lists or slides the explanation.
 * GachaDrawConfirmWindow is a separate yes/no dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using Beltelio;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models;
using Obtero.Service;
using static Obtero.Const;
using Holoville.HOTween;

/// <summary>
/// Banner page whose CoSet loads the image named by its page parameter. It shows a loading sprite
/// until the load completes and an empty sprite if no texture arrives.
/// </summary>
public class GachaDetailPageContent : PageContent
{
    [SerializeField]
    private string _loadingSpriteName;

    [SerializeField]
    private string _emptySpriteName;

    [SerializeField]
    private UITexture _texture;

    [SerializeField]
    private UISprite _dummySprite;

    private TextureAsSprite _textureAsSprite;

    [SerializeField]
    private int _width = 620;

    [SerializeField]
    private int _height = 160;

    protected override IEnumerator CoSet()
    {
        _dummySprite.spriteName = _loadingSpriteName;
        _dummySprite.MakePixelPerfect();
        _dummySprite.gameObject.SetActive(true);

        // The page parameter must be the image name string; it is passed as both arguments to
        // Show.
        string src = (string)pageParam;

        _textureAsSprite = _texture.gameObject.AddComponent<TextureAsSprite>();
        _textureAsSprite.Show(src, src).OnCompleted((operation) => OnTextureCompleted(operation));
        // Returns base.CoSet() without waiting, so the texture result is handled later by
        // OnTextureCompleted rather than inside this coroutine.
        return base.CoSet();
    }

    private void OnTextureCompleted(Operation operation)
    {
        if (_textureAsSprite.mainTexture == null)
        {
            _dummySprite.spriteName = _emptySpriteName;
            _dummySprite.MakePixelPerfect();
            _dummySprite.gameObject.SetActive(true);
        }
        else
        {
            _dummySprite.gameObject.SetActive(false);
            // A loaded texture is forced to the serialized size, 620 by 160 by default, whatever
            // its own dimensions.
            _textureAsSprite.width = _width;
            _textureAsSprite.height = _height;
        }
    }
}



public class GachaDetailScene : SceneRoot
{
    [SerializeField]
    private TabController _tab2ControllerPrefab = null;

    [SerializeField]
    private TabController _tab3ControllerPrefab = null;

    [SerializeField]
    private UISprite _headerSprite = null;

    [SerializeField]
    private Transform _footer = null;

    [SerializeField]
    private Transform _slideRoot = null;

    [SerializeField]
    private Transform _contentRoot = null;

    [SerializeField]
    private UIPanel _listPanel = null;

    [SerializeField]
    private UIPanel _explanationPanel = null;

    [SerializeField]
    private XMLTextPanel _xmlTextPanel = null;

    [SerializeField]
    private UISprite _explanationBackground = null;

    [SerializeField]
    private GachaDetailPageContent _pageContent = null;

    [SerializeField]
    private ScrollViewListContainer _listContainer = null;

    [SerializeField]
    private GachaDetailListItem _itemPrefab = null;

    /// <summary>
    /// The header is 313 high with a banner image and 157 without one. So _imageLessOffset is 313 −
    /// 157 = 156, and every height and position below shifts by that amount when there is no image.
    /// </summary>
    private static readonly int _headerSpriteHeight = 313;
    private static readonly int _headerImageLessSpriteHeight = 157;


    private static readonly int _listPanelHeight = 710;
    private static readonly int _imageLessOffset = _headerSpriteHeight - _headerImageLessSpriteHeight;

    private static readonly int _explanationPanelHeight = 642;
    private static readonly int _explanationBackgroundHeight = 688;

    private readonly Vector3 _listPoint = new Vector3(0, 0, 0);
    /// <summary>
    /// The slide root sits at x 0 to show the lists and at x −1000 to show the explanation; the
    /// tweens move between these two points.
    /// </summary>
    private readonly Vector3 _explanationPoint = new Vector3(-1000, 0, 0);

    private static readonly Vector3 _contentLocalPosition = new Vector3(0, 343, 0);
    /// <summary>
    /// Without an image the content moves up by the offset: 343 + 156 = 499 on y.
    /// </summary>
    private static readonly Vector3 _contentHeaderImageLessLocalPosition = _contentLocalPosition + new Vector3(0, (float)_imageLessOffset, 0);

    protected TabController _tabController;
    private TabControllerLabelSupporter _tabControllerLabelSupporter;

    /// <summary>The tabs, in the order of _tabLabels.</summary>
    private enum SelectTab
    {
        Pitcher = 0,
        Fielder = 1,
        Explanation = 2,
    }

    private int _currentTabIndex;


	/// <summary>
	/// SetUp shows either the first two labels or all three, matching the tab bar prefab it clones.
	/// </summary>
	private static readonly List<string> _tabLabels = new List<string> {"投手用", "野手用", "注意事項"};

	private GachaGroupInfo _gachaGroupInfo;

    private List<GachaGameItemData> _fielderGameItems;
    private List<GachaGameItemData> _pitcherGameItems;

	private Obtero.Const.FieldingPositionType _fieldingPositionType;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        _gachaGroupInfo = (GachaGroupInfo)sceneParam;
    }

    public override void InitAsync(Action onComplete)
    {
		_fieldingPositionType = Obtero.Models.Data.MyUserData.Instance.gachaDrawPositionType;

        Obtero.Service.GachaServiceGenerated.New().Detail(
            _gachaGroupInfo.gachaGroup.id,
            (explanation, imageName, fielderGameItems, pitcherGameItems) =>
            {
                // Both lists go through ExecuteSortByOrder before SetUp runs, so every later
                // ShowList uses that order.
                _fielderGameItems = fielderGameItems;
                _fielderGameItems.ExecuteSortByOrder();
                _pitcherGameItems = pitcherGameItems;
                _pitcherGameItems.ExecuteSortByOrder();
                SetUp(explanation, imageName, onComplete);
            },
            (metadata) =>
            {
                // On failure, base.InitAsync still runs so the scene finishes initialising, and
                // the error is then passed to SystemMessageManager.
                base.InitAsync(onComplete);
                Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
            }
        );
    }

    private void SetUp(string explanation, string imageName, Action onComplete)
    {
        ClearList();

        // tabNum is 2 without an explanation and 3 with one; it selects the tab prefab and also
        // cuts the label list.
        int tabNum = 0;
        if (string.IsNullOrEmpty(explanation))
        {
            tabNum = 2;
            _tabController = Beltelio.Util.ObjectUtil.CloneGameObject(_tab2ControllerPrefab, _footer);
        }
        else
        {
            tabNum = 3;
            _tabController = Beltelio.Util.ObjectUtil.CloneGameObject(_tab3ControllerPrefab, _footer);
        }


        int listPanelHeight = _listPanelHeight;
        int explanationPanelHeight = _explanationPanelHeight;
        int explanationBackgroundHeight = _explanationBackgroundHeight;

        // With no image, each height grows by 156: list panel 710 + 156 = 866, explanation panel
        // 642 + 156 = 798, background 688 + 156 = 844. The banner page is also hidden.
        if (string.IsNullOrEmpty(imageName))
        {
            listPanelHeight += _imageLessOffset;
            explanationPanelHeight += _imageLessOffset;
            explanationBackgroundHeight += _imageLessOffset;
            _contentRoot.localPosition = _contentHeaderImageLessLocalPosition;
            _headerSprite.height = _headerImageLessSpriteHeight;
            _pageContent.gameObject.SetActive(false);
        }
        else
        {
            _contentRoot.localPosition = _contentLocalPosition;
            _headerSprite.height = _headerSpriteHeight;
            _pageContent.gameObject.SetActive(true);
        }

        _explanationBackground.height = explanationBackgroundHeight;

        // list
        _listPanel.clipRange = new Vector4(0, listPanelHeight * -0.5f, _listPanel.clipRange.z, listPanelHeight);
        _listPanel.transform.localPosition = Vector3.zero;

        // explanation
        _explanationPanel.clipRange = new Vector4(0, explanationPanelHeight * -0.5f, _explanationPanel.clipRange.z, explanationPanelHeight);
        _explanationPanel.transform.localPosition = Vector3.zero;


        // The scene starts on the saved draw position's tab, and anything but Pitcher opens the
        // fielder list; the explanation is never the starting tab.
        _currentTabIndex = (_fieldingPositionType == FieldingPositionType.Pitcher) ? (int)SelectTab.Pitcher : (int)SelectTab.Fielder;

        _tabController.transform.localPosition = Vector3.zero;
        // Tab changes are routed to OnSelectTab on this object.
        _tabController.SetReceiver(gameObject, "OnSelectTab");

		_tabControllerLabelSupporter = _tabController.GetComponent<TabControllerLabelSupporter>();
		// Labels are set only when the cloned tab bar carries a TabControllerLabelSupporter.
		if (_tabControllerLabelSupporter != null) {
			_tabControllerLabelSupporter.SetTabLabelTexts( _tabLabels.GetRange(0, tabNum).ToArray() );
		}
        _tabController.ChangeTabView(_currentTabIndex, true);

		if (!string.IsNullOrEmpty (explanation)) {

			// The loading indicator covers the explanation build and is hidden on success or
			// failure. A failure also cancels the scene loading before the banner step runs.
			Beltelio.Singleton<LoadingManager>.Instance.DisplayLoading ();

			_xmlTextPanel.CreateXmlPanel (explanation, OpenLink, (isSuccess) => {
				
				if (!isSuccess) {
					Beltelio.Singleton<SceneManager>.Instance.CancelLoading ();
				}

				Beltelio.Singleton<LoadingManager>.Instance.HideLoading ();

				// The banner, if any, loads only after the explanation, so base.InitAsync is
				// reached once both are done.
				if (!string.IsNullOrEmpty (imageName)) {
					StartCoroutine (CoLoadBanner (imageName, onComplete));
				} else {
					base.InitAsync(onComplete);
				}
			});

		} else if (!string.IsNullOrEmpty(imageName)) {
			StartCoroutine( CoLoadBanner(imageName, onComplete) );

        }
		else
        {
            base.InitAsync(onComplete);
        }
    }

    /// <summary>
    /// Waits for the banner page's SetAsync to finish before completing initialisation.
    /// </summary>
    private IEnumerator CoLoadBanner(string imageName, Action onComplete)
    {
        yield return _pageContent.SetAsync(imageName);
        base.InitAsync(onComplete);
    }

    public override void StartScene()
    {
        base.StartScene();
        // Shows the starting tab. Because the index equals _currentTabIndex, ShowList picks the
        // Right slide direction.
        OnSelectTab(_currentTabIndex);
    }

    public override void Format()
    {
        ClearList();
        base.Format();
    }

    protected void ClearList()
    {
        _listContainer.Clear();
    }

    protected void ShowList(int newIndex, List<GachaGameItemData> list)
    {
        List<IScrollViewListContainerItem> items = new List<IScrollViewListContainerItem>();
		foreach( GachaGameItemData gachaGameItemData in list)
        {
            // Rows come from the container through GetListItemObject and may be reused, which is
            // why SetUp resets each one.
            GachaDetailListItem gachaDetailListItem = (GachaDetailListItem)_listContainer.GetListItemObject(_itemPrefab);
			gachaDetailListItem.SetUp(gachaGameItemData, _fieldingPositionType);
            items.Add(gachaDetailListItem);
        }

        _listContainer.Set(items);

        _listContainer.Reposition();
        _listContainer.ResetScrollView();

        // The direction is compared before _currentTabIndex is updated below. Pitcher (0) to
        // Fielder (1) slides Right, Fielder back to Pitcher slides Left, and reshowing the same
        // tab slides Right.
        SlideObject.slideDirection = ((_currentTabIndex <= newIndex) ? SlideObject.SlideDirection.Right : SlideObject.SlideDirection.Left);
        StartCoroutine(UIAnimationUtil.CoListContainerItemSlideAnimation(_listContainer, 12));

        _currentTabIndex = newIndex;
    }

    private void OnSelectTab(int index)
    {
        ClearList();

        // The list is cleared on every tab change. Leaving the explanation tab also slides it back
        // out before the new tab is shown.
        if (_currentTabIndex == (int)SelectTab.Explanation)
        {
            HideExplanation();
        }

        switch (index)
        {
            case (int)SelectTab.Pitcher:
            {
                ShowList(index, _pitcherGameItems);
                break;
            }
            case (int)SelectTab.Fielder:
            {
                ShowList(index, _fielderGameItems);
                break;
            }
            case (int)SelectTab.Explanation:
            {
                // The explanation tab sets the index here because it does not go through ShowList.
                _currentTabIndex = index;
                ShowExplanation();
                break;
            }
        }
    }

    private void ShowExplanation()
    {
        // A clear shield is shown for the 0.2-second slide and hidden in the tween's OnComplete.
        Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield();

        // Snapping to the list point first means the tween always starts from x 0, even if an
        // earlier slide has not finished.
        _slideRoot.transform.localPosition = _listPoint;
        HOTween.To(_slideRoot, 0.2f, new TweenParms().Prop("localPosition", _explanationPoint).Ease(EaseType.Linear).OnComplete(() =>
        {
            Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();
        }));

    }

    private void HideExplanation()
    {
        Beltelio.Singleton<ShieldManager>.Instance.DisplayClearShield();
        // Mirrors ShowExplanation: it snaps to x −1000, then tweens back to x 0.
        _slideRoot.transform.localPosition = _explanationPoint;
        HOTween.To(_slideRoot, 0.2f, new TweenParms().Prop("localPosition", _listPoint).Ease(EaseType.Linear).OnComplete(() =>
        {
            Beltelio.Singleton<ShieldManager>.Instance.HideClearShield();
        }));

    }

    public override void OnGlobalNaviBack()
    {
        // Back navigation hands the same group info back to GachaProcess.
        GachaProcess.Instanse.BackScene(_gachaGroupInfo);
    }

    protected override CommonScene.NaviType GetNaviType() { return CommonScene.NaviType.OnlyBack; }
    public override CommonScene.NaviTab GetNaviTab() { return CommonScene.NaviTab.Town; }
    public override CommonScene.HeaderType GetHeaderType() { return CommonScene.HeaderType.Title; }
    public override string GetHeader() { return Localization.instance.Get("header_gacha_detail"); }
}




/// <summary>
/// Yes/no dialog showing a title, a message and the draw position image. It calls the onClose
/// delegate from Param only when the dialog was closed with Yes.
/// </summary>
public class GachaDrawConfirmWindow : WindowSceneRoot
{
    [SerializeField]
    private UILabel _title;

    [SerializeField]
    private UILabel _message;

    [SerializeField]
    private UISprite _position;

    public class Param
    {
        public string title;
        public string message;
        public FieldingPositionType gachaDrawPositionType;
        public OnTapCloseYesDelegate onClose;

        public Param(string title, string message, FieldingPositionType gachaDrawPositionType, OnTapCloseYesDelegate onClose)
        {
            this.title = title;
            this.message = message;
            this.gachaDrawPositionType = gachaDrawPositionType;
            this.onClose = onClose;
        }
    }

    private OnTapCloseYesDelegate _onClose;

    private bool _isTapYes = false;

    public override void Awake()
    {
        // The scene file wired the Yes and No buttons to these.
        UIButtonMessage m = NGUITools.AddChild<UIButtonMessage>(gameObject); m.name = "_yesButton"; m.target = gameObject; m.functionName = "OnTapYesButton";
        m = NGUITools.AddChild<UIButtonMessage>(gameObject); m.name = "_noButton"; m.target = gameObject; m.functionName = "OnTapNoButton";
        base.Awake();
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        Param param = (Param)sceneParam;

        _title.text = param.title;
        // The message is wrapped in an NGUI colour tag, and "[-]" closes it.
        _message.text = "[440000]" + param.message + "[-]";

        // Any position other than Pitcher shows the fielder image.
        _position.spriteName = (param.gachaDrawPositionType == FieldingPositionType.Pitcher) ? "img_position_pitcher" : "img_position_fielder";

        _onClose = param.onClose;
    }

    private void OnTapNoButton()
    {
        _isTapYes = false;
        Close();
    }

    private void OnTapYesButton()
    {
        // The flag is set before Close so that OnClose can tell Yes apart from every other way of
        // closing.
        _isTapYes = true;
        Close();
    }

    protected override void OnClose()
    {
        base.OnClose();

        // No and TryClose both clear the flag, so they close the dialog without calling onClose.
        if (_isTapYes && _onClose != null)
        {
            _onClose();
        }
    }

    public override bool TryClose()
    {
        // TryClose closes the dialog as a No and always reports true.
        _isTapYes = false;
        Close();
        return true;
    }

    public delegate void OnTapCloseYesDelegate();
}
