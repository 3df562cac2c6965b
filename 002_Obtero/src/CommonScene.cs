using System;
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

/// <summary>
/// The scene shared by the others: the header (page title), the global navigation (tabs and back
/// button), the footer buttons and the common background. Each scene root sets it up when it
/// starts (SceneRoot.StartScene). While the navigation is shown, the footer information is
/// fetched again every MyUserData.pollingTimeInterval seconds and the navigation refreshed.
/// It also starts games (PlayGameScene) from the scenes that list them.
/// NaviType, HeaderType and NaviTab are declared in SceneRootBase, so scene roots name them
/// without the CommonScene prefix.
/// </summary>
public class CommonScene : SceneRoot
{
	public enum FooterType
	{
		Empty,
		High,
		Medium,
		Low,
		HighWithoutBackground,
		MediumWithoutBackground,
		LowWithoutBackground,
		Middle,
		Left,
		Center2,
		OneButton,
		Footer2Button,
		GameFooter,
	}

	/// <summary>The common background behind a scene.</summary>
	public enum BackgroundType
	{
		/// <summary>No common background.</summary>
		None,
	}

	private static CommonScene _instance;

	/// <summary>The loaded common scene, or null when it is not loaded.</summary>
	public static CommonScene Instance
	{
		get { return _instance; }
	}

	/// <summary>Raised after the footer information has been fetched again.</summary>
	public event Action onFooterInfoUpdated;

	[SerializeField]
	private CommonFooter _footer;

	[SerializeField]
	private GameObject _headerRoot;
	[SerializeField]
	private UILabel _titleLabel;
	[SerializeField]
	private GameObject _titleBackground;
	[SerializeField]
	private GameObject _headerView;
	[SerializeField]
	private GameObject _subHeaderRoot;
	[SerializeField]
	private UILabel _subHeaderLabel;

	[SerializeField]
	private GameObject _naviRoot;
	[SerializeField]
	private GameObject _backButton;
	[SerializeField]
	private GlobalNaviTabItem _myPageTab;
	[SerializeField]
	private GlobalNaviTabItem _townTab;
	[SerializeField]
	private GlobalNaviTabItem _practiceTab;
	[SerializeField]
	private GlobalNaviMyPage _naviMyPage;
	[SerializeField]
	private GlobalNaviTown _naviTown;
	[SerializeField]
	private GlobalNaviPractice _naviPractice;

	[SerializeField]
	private GameObject _backgroundRoot;
	[SerializeField]
	private GameObject _backgroundBorder;

	private NaviType _naviType = NaviType.None;
	private NaviTab _naviTab = NaviTab.None;
	private float _footerInfoElapsed;
	private bool _isRequestingFooterInfo;

	public override void Awake()
	{
		_instance = this;
		// The speech bar is loaded behind the header, so a screen finds it in Init on its first visit, as the scene file linked it.
		linkedScenes = new string[] { "CharacterSerifScene" };
		base.Awake();
		// The scene file wired the three tabs and the back button to these handlers.
		GameObject[] buttons = { _myPageTab.gameObject, _townTab.gameObject, _practiceTab.gameObject, _backButton };
		string[] handlers = { "OnTapMyPage", "OnTapTown", "OnTapPractice", "OnTapBack" };
		WireTaps(buttons, handlers);
	}

	public override void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
		base.OnDestroy();
	}

	/// <summary>
	/// The common scene keeps the navigation the main scene set up when its own StartScene sets
	/// up the chrome (SceneRoot.StartScene), whichever of the two starts last.
	/// </summary>
	protected override NaviType GetNaviType()
	{
		return _naviType;
	}

	/// <summary>Whether the common scene is shown with its navigation tabs.</summary>
	public static bool IsDisplayNavi()
	{
		CommonScene scene = Instance;
		if (scene == null || !scene.gameObject.activeInHierarchy)
		{
			return false;
		}
		return IsNaviShown(scene._naviType);
	}

	private static bool IsNaviShown(NaviType naviType)
	{
		return naviType == NaviType.Navi || naviType == NaviType.NaviWithBack || naviType == NaviType.Bottom;
	}

	private static bool IsBackShown(NaviType naviType)
	{
		return naviType == NaviType.NaviWithBack || naviType == NaviType.Back || naviType == NaviType.OnlyBack || naviType == NaviType.NoneBackGold;
	}

	#region header

	public void SetHeader(string header, HeaderType headerType, bool isShowHeaderView = false, bool isShowSubHeader = false, string subHeaderText = "")
	{
		SetActive(_headerRoot, true);
		if (_titleLabel != null)
		{
			_titleLabel.text = header;
		}
		SetActive(_titleBackground, headerType == HeaderType.TitleWithBackground);
		SetActive(_headerView, isShowHeaderView);
		SetActive(_subHeaderRoot, isShowSubHeader);
		if (_subHeaderLabel != null)
		{
			_subHeaderLabel.text = isShowSubHeader ? subHeaderText : string.Empty;
		}
	}

	public void EnablePageTitle(bool enable)
	{
		SetActive(_headerRoot, enable);
	}

	#endregion

	#region navi

	/// <summary>
	/// Shows the navigation a starting scene asks for, with its tab selected.
	/// </summary>
	public void SetupNavi(NaviType naviType, NaviTab naviTab = NaviTab.None)
	{
		// A tab scene (My Page, Town, the practice select) shows the tabs; None from any other
		// scene (a window's default) keeps the navigation and the selected tab as they are, as an
		// empty header and a null footer keep theirs.
		if (naviType == NaviType.None && naviTab != NaviTab.None)
		{
			naviType = NaviType.Navi;
		}
		if (naviType != NaviType.None)
		{
			_naviType = naviType;
		}
		if (naviTab != NaviTab.None)
		{
			_naviTab = naviTab;
		}
		naviType = _naviType;
		SetActive(_naviRoot, naviType != NaviType.None && naviType != NaviType.NoneBackGold);
		SetActive(_backButton, IsBackShown(naviType));

		bool showTabs = IsNaviShown(naviType);
		SelectTab(_myPageTab, showTabs, _naviTab == NaviTab.MyPage);
		SelectTab(_townTab, showTabs, _naviTab == NaviTab.Town);
		SelectTab(_practiceTab, showTabs, _naviTab == NaviTab.Practice);

		if (showTabs)
		{
			UpdateNavi();
		}
	}

	public void SetBackButtonActive(bool active)
	{
		SetActive(_backButton, active);
	}

	/// <summary>Back button of the navigation: the current main scene decides where to go.</summary>
	public void OnTapBack()
	{
		SceneRoot mainScene = GetMainScene();
		if (mainScene != null)
		{
			mainScene.OnGlobalNaviBack();
		}
	}

	public void OnTapMyPage()
	{
		ChangeTabScene(typeof(MyPageScene));
	}

	public void OnTapTown()
	{
		ChangeTabScene(typeof(TownScene));
	}

	public void OnTapPractice()
	{
		ChangeTabScene(typeof(PracticeSelectScene));
	}

	private void ChangeTabScene(Type sceneType)
	{
		if (Singleton<SceneManager>.Instance.currentMainScene == sceneType || Singleton<SceneManager>.Instance.isChanging)
		{
			return;
		}
		Singleton<SceneManager>.Instance.ChangeScene(sceneType);
	}

	private static void SelectTab(GlobalNaviTabItem tab, bool show, bool isSelected)
	{
		if (tab == null)
		{
			return;
		}
		tab.gameObject.SetActive(show);
		if (show)
		{
			tab.Select(isSelected);
		}
	}

	/// <summary>Refreshes the badges, stamina, game state and notices of the navigation.</summary>
	private void UpdateNavi()
	{
		if (_naviMyPage != null)
		{
			_naviMyPage.UpdateBadge();
		}
		if (_naviTown != null)
		{
			_naviTown.UpdateGameState();
			_naviTown.UpdateStamina();
		}
		if (_naviPractice != null && _naviPractice.gameObject.activeInHierarchy)
		{
			_naviPractice.UpdatePhysical();
			_naviPractice.UpdateNotifications(this);
		}
	}

	private void Update()
	{
		if (!IsNaviShown(_naviType) || _isRequestingFooterInfo || !MyUserData.Instance.isLoggedIn)
		{
			return;
		}

		_footerInfoElapsed += Time.deltaTime;
		if (_footerInfoElapsed < MyUserData.Instance.pollingTimeInterval)
		{
			return;
		}
		_footerInfoElapsed = 0f;

		// Fetched in the background: a failure only waits for the next round.
		_isRequestingFooterInfo = true;
		FooterServiceGenerated.New().FooterInfo(() =>
		{
			_isRequestingFooterInfo = false;
			if (this == null)
			{
				return;
			}
			UpdateNavi();
			if (onFooterInfoUpdated != null)
			{
				onFooterInfoUpdated();
			}
		}, (metadata) =>
		{
			_isRequestingFooterInfo = false;
			Debug.LogWarning("footer info failed: " + metadata.message);
		});
	}

	#endregion

	#region footer

	public void SetupFooter(FooterType footerType, bool isScroll = false, bool useLine = true, params object[] args)
	{
		if (_footer == null)
		{
			return;
		}
		_footer.Setup(footerType, isScroll, useLine, args ?? new object[0]);
	}

	public void UpdateButtonEnabled(int index, bool enabled)
	{
		if (_footer != null)
		{
			_footer.UpdateButtonEnabled(index, enabled);
		}
	}

	public void UpdateButtonColorEnabled(int index, bool enabled)
	{
		if (_footer != null)
		{
			_footer.UpdateButtonColorEnabled(index, enabled);
		}
	}

	#endregion

	#region background

	public void SetupBackground(BackgroundType backgroundType, bool useBorder, float borderY)
	{
		// Kept as this scene's own setting too, so its own StartScene shows the same background.
		commonBackgroundType = backgroundType;
		useCommonBackgroundBorder = useBorder;
		commonBackgroundBorderY = borderY;

		SetActive(_backgroundRoot, backgroundType != BackgroundType.None);
		SetActive(_backgroundBorder, useBorder);
		if (useBorder && _backgroundBorder != null)
		{
			Vector3 position = _backgroundBorder.transform.localPosition;
			position.y = borderY;
			_backgroundBorder.transform.localPosition = position;
		}
	}

	#endregion

	#region game

	/// <summary>
	/// Opens the game: selects it, notes how far to play it (playEndInning, by default the
	/// innings played so far) and which scene its result goes back to, and changes to
	/// GameMainScene through the transition. The game opens on its starting members, or on the
	/// summary for a replay.
	/// </summary>
	public void PlayGameScene(GameData gameData, int? playEndInning = null, Type playStartScene = null, bool isDecideMemberOnly = false, bool isReplay = false, bool isAddHistory = true)
	{
		GameState gameState = GameServiceGenerated.New().GetState();
		GameState.GameDetailData detail = gameState.SelectGame(gameData);
		detail.playEndInning = playEndInning.HasValue ? playEndInning.Value : gameData.currentInning;
		detail.playStartScene = playStartScene;
		detail.playDecideMemberOnly = isDecideMemberOnly;
		gameState.mainSceneView = isReplay ? GameMainScene.SceneView.Summary : GameMainScene.SceneView.DecideMember;

		StartTransition(typeof(GameMainScene), isAddHistory);
	}

	/// <summary>
	/// Returns to a game left for another scene (equipment, infirmary, …), keeping the scene its
	/// result goes back to; the return is not added to the history.
	/// </summary>
	public static void BackToPlayGameScene(GameData gameData)
	{
		GameState.GameDetailData detail = GameServiceGenerated.New().GetState().SelectGame(gameData);
		if (Instance != null)
		{
			Instance.PlayGameScene(gameData, null, detail.playStartScene, detail.playDecideMemberOnly, false, false);
		}
		else
		{
			GameServiceGenerated.New().GetState().mainSceneView = GameMainScene.SceneView.DecideMember;
			Singleton<SceneManager>.Instance.ChangeScene<GameMainScene>(null, false);
		}
	}

	/// <summary>Goes to the games (the game top) through the transition.</summary>
	public void GoGameScene()
	{
		StartTransition(typeof(GameTopScene));
	}

	#endregion

	private static SceneRoot GetMainScene()
	{
		return Singleton<SceneManager>.Instance.GetCurrentMainScene() as SceneRoot;
	}

	private static void SetActive(GameObject target, bool active)
	{
		if (target != null)
		{
			target.SetActive(active);
		}
	}
}
