/*
 * Runs the gacha top screen. Init picks which tab bar to show from a feature flag, and
 * InitWithParam turns the incoming scene parameter into a gacha type and an optional group id.
 * InitAsync then fetches that type's group list and hands it to the page manager, and only lets
 * the base scene finish once the pages are set up. During the gacha tutorial it instead chains a
 * checkpoint call and a tutorial gacha call, plays scripted dialogs and spotlights the ticket tab,
 * whose click then loads the tutorial's ticket list. Later tab clicks fetch a list by type, and
 * the page manager's slide callbacks keep the weather icon and the NPC's expression matched to the
 * current page.
 */
using System.Collections.Generic;
using Beltelio;
using Obtero.Assets;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;
using Beltelio.Scene;
using Beltelio.Util;
using Object = UnityEngine.Object;


public class GachaTopScene : SceneRoot
{
	/// <summary>
	/// Target of a scene change; a null gachaGroupId means no group is preselected, so InitAsync
	/// opens the first page.
	/// </summary>
	public class Param
	{
		public GachaGroupData.GachaType gachaType;
		public int? gachaGroupId;
	}

	/// <summary>
	/// Values double as tab indices for _menuTabController and are cast back from OnMenuItemClick's
	/// int. The names, passed through StringUtil.CamelToSnake, form the header localization key.
	/// </summary>
	public enum NaviTab
	{
		Gold = 0,
		SpecialTicket,
		Ticket,
	}

	[SerializeField]
	private CharacterTalker _character;

	[SerializeField]
	private GachaWeatherTypeDisplay _gachaWeatherTypeDisplay;

	[SerializeField]
	private TabController _menuTabControllerOld;

	[SerializeField]
	private TabController _menuTabControllerNew;

	[SerializeField]
	private GachaGroupPageManager _gachaGroupPageManager;

	/// <summary>
	/// Active only while the view shows the Gold gacha type; SetupGachaTypeView toggles them.
	/// </summary>
	[SerializeField]
	private GameObject[] _activeObjectsWhenGold;

	[SerializeField]
	private GameObject _goldCampaignRoot;

	[SerializeField]
	private GachaDrawPositionButton _selectedPositionButton;

	[SerializeField]
	private GameObject _adVideoBalloon;

	/// <summary>
	/// Created fresh in Init; InitWithParam either replaces it or patches its fields.
	/// </summary>
	private Param _param;

	/// <summary>
	/// Set by SetupGachaTypeView from the chosen tab and returned by GetHeader.
	/// </summary>
	private string _headerTitle;

	/// <summary>
	/// Taken from the campaign banner's link, and reset to null in Init and Format.
	/// </summary>
	private string _goldCampaignLink;

	/// <summary>
	/// Copied from user data only on the non-tutorial load path; it selects the beginner banner and
	/// the beginner greeting.
	/// </summary>
	private bool _isBeginner;

	/// <summary>
	/// Whichever of the two bars Init chose; all tab selection and spotlight lookups go through
	/// this reference.
	/// </summary>
	private TabController _menuTabController;

	public override BgmId bgmId
	{
		get { return BgmId.Common; }
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file held each tab bar's three tabs, each wired to OnMenuItemClick with its index, and the buy-gold button.
		foreach (TabController tabs in new TabController[] { _menuTabControllerOld, _menuTabControllerNew })
		{
			// Starts at the bar's existing count, so present tabs are kept and the bar is padded
			// up to three. With tabsCount 1, indices 1 and 2 are added; with 3 or more, nothing is
			// added.
			for (int i = tabs.tabsCount; i < 3; i++)
			{
				// A per-iteration copy is needed because the lambda would otherwise capture the
				// shared loop variable and every tab would report 3.
				int index = i;
				// The name comes from the NaviTab value, so index 2 becomes "_tabTicket".
				GameObject tab = new GameObject("_tab" + (NaviTab)i); tab.transform.parent = tabs.transform;
				EventDelegate.Add(tab.AddComponent<UIButton>().onClick, () => OnMenuItemClick(index));
				tabs.Add(tab.AddComponent<TabItemLabel>());
			}
		}
		// The child forwards its tap by method name to this scene's GameObject, which is how the
		// private OnTapPurchaseGold is reached.
		UIButtonMessage m = NGUITools.AddChild<UIButtonMessage>(gameObject); m.name = "_purchaseGoldButton"; m.target = gameObject; m.functionName = "OnTapPurchaseGold";
		// as the scene file wired: the wiki link
		WireTaps("OnWikiLinkButtonClick");
		base.Awake();
	}

	public override string GetHeader()
	{
		return _headerTitle;
	}

	public override HeaderType GetHeaderType()
	{
		return HeaderType.Title;
	}

	protected override NaviType GetNaviType()
	{
		return NaviType.OnlyBack;
	}

	public override void Init()
	{
		base.Init();

		_param = new Param();

		// Enable_New_Ticket_Gacha が有効かどうかでチケットガチャの見栄えを切り替え
		_menuTabController = ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_New_Ticket_Gacha) ? _menuTabControllerNew : _menuTabControllerOld;
		// Only the chosen bar stays visible; the other is hidden so that just one set of tabs
		// responds.
		_menuTabControllerNew.gameObject.SetActive(_menuTabController == _menuTabControllerNew);
		_menuTabControllerOld.gameObject.SetActive(_menuTabController == _menuTabControllerOld);

		// The campaign icon stays hidden until SetUpGoldCampaign's sprite load succeeds.
		_goldCampaignRoot.SetActive(false);
		_goldCampaignLink = null;

		SetupAdVideoBalloon();
	}

	/// <summary>
	/// Releases the character and clears the pages so the scene starts empty when it is next used.
	/// </summary>
	public override void Format()
	{
		_character.Release();
		_gachaGroupPageManager.Clear();
		_goldCampaignLink = null;
		base.Format();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		// A Param replaces the whole object, while every other accepted type patches fields of the
		// Param from Init, leaving the rest at their defaults.
		if (sceneParam is Param)
		{
			_param = (Param)sceneParam;
		}
		else if (sceneParam is GachaGroupInfo)
		{
			GachaGroupInfo info = (GachaGroupInfo)sceneParam;
			_param.gachaType = info.gachaGroup.gachaType;
			_param.gachaGroupId = info.gachaGroup.id;
		}
		else if (sceneParam is GachaGroupData.GachaType)
		{
			_param.gachaType = (GachaGroupData.GachaType)sceneParam;
		}
		else if (sceneParam is string)
		{
			// Expects "groupId,gachaType". For example, "12,3" sets id 12 and type 3. A part that
			// fails to parse leaves its field unchanged, and a lone value sets only the id.
			string[] result = ((string)sceneParam).Split(',');
			if (result != null && 1 <= result.Length)
			{
				int id;
				if (int.TryParse(result[0], out id))
					_param.gachaGroupId = id;

				int gachaType;
				if (2 <= result.Length && int.TryParse(result[1], out gachaType))
					_param.gachaType = (GachaGroupData.GachaType)gachaType;
			}
		}
		else if (sceneParam is int)
		{
			_param.gachaGroupId = (int)sceneParam;
		}

		// Enable_New_Ticket_Gacha が有効なら、ポイントガチャではなくチケットガチャへ置き換える
		if (_param.gachaType == GachaGroupData.GachaType.GachaPoint && ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_New_Ticket_Gacha))
		{
			_param.gachaType = GachaGroupData.GachaType.GachaVoucher;
		}
	}

	public override void InitAsync(System.Action onComplete)
	{
		// The character is staged off-screen and the weather icon hidden until AppearCharacter
		// slides them in.
		_character.SlideReady();
		_gachaWeatherTypeDisplay.gameObject.SetActive(false);

		// キャラクター情報
		NpcData npcData = MasterDataManager.GetNpc(117);
		// The story maker in StartGachaTutorial uses the same NPC id, 117.
		_character.SetUp(npcData.id, npcData.name, CharacterPicture.Size.Normal, false, CharacterExpression.Normal);

		if (MyUserData.Instance.IsInGachaTutorial())
		{
			// キャラを演出するため画面全体を黒塗りして演出できるようにレイヤー変更
			Beltelio.Singleton<TutorialManager>.Instance.ChangeCameraLayer();

			// ガチャチュートリアルの場合は以下の順に通信する
			// UserTutorialの通信 -> ガチャチュートリアルの通信 -> ゴールドガチャ一覧取得
			TutorialService tutorialService = TutorialServiceGenerated.New();
			tutorialService.PassCheckPoint(
				TutorialService.CheckPoint.Gacha,
				() =>
				{
					tutorialService.TutorialGacha(
						(int)MyUserData.Instance.gachaDrawPositionType,
						() =>
						{
							GachaTutorialState gachaTutorialState = TutorialServiceGenerated.New().GetGachaTutorialState();

							// ゴールドに既に切り替えているが遅延対応のためここでもやっておく
							SetupGachaTypeView(GachaGroupData.GachaType.Gold);

							// ガチャレーベルに光を当てる
							StartGachaTutorial();

							// The tutorial passes null slide callbacks, so the weather icon and
							// the NPC's face do not follow page swipes here.
							_gachaGroupPageManager.SetUp(gachaTutorialState.goldGachaGroupInfoList, 0, false, () =>
							{
								base.InitAsync(onComplete);
							}, null, null);
						},
						(Metadata metadata) =>
						{
							// 失敗してもレイヤーの修正だけはしておかないといけない
							base.InitAsync(onComplete);
							Singleton<SystemMessageManager>.Instance.HandleError(metadata);
						});
				},
				(Metadata metadata) =>
				{
					// 失敗してもレイヤーの修正だけはしておかないといけない
					base.InitAsync(onComplete);
					Singleton<SystemMessageManager>.Instance.HandleError(metadata);
				});
		}
		else
		{
			// The callback reports its own gacha type, and the view is built from that value
			// rather than from _param.gachaType.
			GachaProcess.Instanse.GetGachaGroupInfoList(
				_param.gachaType, _param.gachaGroupId,
				(GachaGroupData.GachaType gachaType, List<GachaGroupInfo> gachaGroupInfoList) =>
				{
					_isBeginner = MyUserData.Instance.isBeginner;

					// ゴールドガチャキャンペーンの設定
					SetUpGoldCampaign();

					// ガチャ種類の見栄え切り替え
					SetupGachaTypeView(gachaType);

					// Index trace: if the requested id sits at position 2, the view opens on page
					// 2. If the id is absent, FindIndex returns -1 and the view stays on page 0.
					int index = 0;
					if (_param.gachaGroupId.HasValue)
					{
						int gachaGroupId = _param.gachaGroupId.Value;
						int t = gachaGroupInfoList.FindIndex((GachaGroupInfo info) =>
						{
							return info.gachaGroup.id == gachaGroupId;
						});

						if (0 <= t)
						{
							index = t;
						}
					}

					// onComplete reaches the base only after page setup finishes, so the scene's
					// init waits for the pages.
					_gachaGroupPageManager.SetUp(gachaGroupInfoList, index, false, () =>
					{
						base.InitAsync(onComplete);
					}, () =>
					{
						OnSlideStart();
					}, () =>
					{
						OnSlideEnd();
					});
				},
				(Metadata metadata) =>
				{
					// On failure the init still completes before the error is shown, so the scene
					// is not left stuck mid-load.
					base.InitAsync(onComplete);
					Singleton<SystemMessageManager>.Instance.HandleError(metadata);
				});
		}
	}

	/// <summary>
	/// While a page is being swiped, the icon shows "none" and the face returns to Normal.
	/// </summary>
	private void OnSlideStart()
	{
		SetGachaWeatherAttributeSprite(GachaGroupData.GachaWeatherAttribute.None);
		ChangeCharacterFace(GachaGroupData.GachaWeatherAttribute.None);
	}

	/// <summary>
	/// Once the swipe settles, the icon and the face are restored from the page it landed on.
	/// </summary>
	private void OnSlideEnd()
	{
		GachaGroupData.GachaWeatherAttribute gachaWeatherAttribute = _gachaGroupPageManager.GetCurrentGachaWeatherAttribute();
		SetGachaWeatherAttributeSprite(gachaWeatherAttribute);
		ChangeCharacterFace(gachaWeatherAttribute);
	}

	private void SetGachaWeatherAttributeSprite(GachaGroupData.GachaWeatherAttribute attr)
	{
		if (_gachaWeatherTypeDisplay != null)
		{
			_gachaWeatherTypeDisplay.SetSprite(attr);
		}
	}

	/// <summary>
	/// Any attribute other than None, including All, gives the Joy expression.
	/// </summary>
	private void ChangeCharacterFace(GachaGroupData.GachaWeatherAttribute attr)
	{
		if (_character == null)
			return;

		if (attr == GachaGroupData.GachaWeatherAttribute.None)
		{
			_character.expression = CharacterExpression.Normal;
		}
		else
		{
			_character.expression = CharacterExpression.Joy;
		}
	}

	/// <summary>
	/// Runs two dialogs in sequence through a Task. The first advances when its button is pressed,
	/// since it closes manually. The second advances through the callback passed as Open's second
	/// argument. Only after both does the character appear and the ticket tab get the spotlight.
	/// </summary>
	private void StartGachaTutorial()
	{
		Task<object> task = new Task<object>();
		var storyMaker = new CharacterStoryMaker(117, CharacterType.Npc, CharacterStanding.Left);

		// ストーリーダイアログを表示
		task.Add((Task<object>.Callbacks callbacks, object lastResult) =>
		{
			storyMaker.NewStoryData();
			storyMaker.AddSerif(Localization.instance.Get("tut_serif_gacha_wellcome_1"), CharacterExpression.Normal);
			storyMaker.AddSerif(Localization.instance.Get("tut_serif_gacha_wellcome_2"), CharacterExpression.Joy);
			string tutorialGachaWellcome = Localization.instance.Get("tut_button_gacha_wellcome");
			TalkLargeScene.Open(storyMaker.GetStoryData(), null, null, TalkSceneBase.CloseType.Manual, true, new Button.ButtonParamsForLabelText(tutorialGachaWellcome, null, () => { callbacks.onFinish(Metadata.CreateSuccess()); }));
		});

		// ストーリーダイアログを表示
		task.Add((Task<object>.Callbacks callbacks, object lastResult) =>
		{
			storyMaker.NewStoryData();
			storyMaker.AddSerif(Localization.instance.Get("tut_serif_gacha_draw_before_1"), CharacterExpression.Normal);
			storyMaker.AddSerif(Localization.instance.Get("tut_serif_gacha_draw_before_2"), CharacterExpression.Joy);
			string tutorialGachaGachaDrawBefore = Localization.instance.Get("tut_button_gacha_draw_before");
			TalkLargeScene.Open(storyMaker.GetStoryData(), () => { callbacks.onFinish(Metadata.CreateSuccess()); }, null,
				TalkSceneBase.CloseType.Auto, true,
				new Button.ButtonParamsForLabelText(tutorialGachaGachaDrawBefore, null, null)
				);
		});

		// チケットタブに光を当てる
		task.OnFinish(() => {
			AppearCharacter();
			// NaviTab.Ticket must match the tab's position in the bar, or the spotlight lands on
			// the wrong tab.
			var tab = _menuTabController.GetTab((int)GachaTopScene.NaviTab.Ticket);
			Beltelio.Singleton<TutorialManager>.Instance.SpotlightThenChangeLayer(tab.gameObject);
		});

		task.Start();
	}

	/// <summary>
	/// Skipped entirely while isAppleGuard is set. Beginners first look for a beginners-only banner
	/// and fall back to the general campaign banner; Find takes the first match of each type.
	/// </summary>
	private void SetUpGoldCampaign()
	{
		BannerLargeData banner = null;
		if (!ApplicationLogic.Instance.isAppleGuard)
		{
			var banners = MasterDataManager.GetBanners();
			// 初回プレイ時のイベントバナーデータを取得
			if (_isBeginner)
			{
				banner = banners.Find((BannerLargeData _banner) => { return _banner.type == BannerLargeData.BannerType.GoldCampaignBeginnersOnly; });
			}
			// 初回プレイ時のイベントバナーデータがなければ通常のイベントバナーデータを取得
			if (banner == null)
			{
				banner = banners.Find((BannerLargeData _banner) => { return _banner.type == BannerLargeData.BannerType.GoldCampaign; });
			}
		}
		if (banner != null)
		{
			_goldCampaignLink = banner.link;
			UISprite sprite = _goldCampaignRoot.GetComponentInChildren<UISprite>();
			if (sprite != null)
			{
				sprite.Show(banner.assetbundleName, banner.assetbundleName, "pocket_gold_campain_icon_for_gacha")
					.OnCompleted(op =>
					{
						// The icon is shown only if the asset loaded and the sprite is still
						// enabled when the load completes.
						if (op.Success && sprite.enabled)
						{
							sprite.MakePixelPerfect();
							_goldCampaignRoot.SetActive(true);
						}
					});
			}
		}
	}

	public override void StartScene()
	{
		MyUserData.Instance.RegisterGachaDrawPositionType();
		_selectedPositionButton.SetUp();

		// In the tutorial the character is not shown here; StartGachaTutorial's finish step calls
		// AppearCharacter instead.
		if (MyUserData.Instance.IsInGachaTutorial())
		{
		}
		else
		{
			AppearCharacter();
		}

		base.StartScene();
	}

	private void AppearCharacter()
	{
		string characterSerif;
		if (_isBeginner)
		{
			characterSerif = Localization.instance.Get("gacha_top_serif_for_beginner");
		}
		else
		{
			characterSerif = Localization.instance.Get("gacha_top_serif");
		}

		_character.gameObject.SetActive(true);
		// The weather icon is revealed only after the slide-in ends, reading whichever page is
		// current at that moment.
		_character.SlideIn(0.5f, () =>
		{
			_character.PlayMessage(characterSerif, null, 0f);
			GachaGroupData.GachaWeatherAttribute gachaWeatherAttribute = _gachaGroupPageManager.GetCurrentGachaWeatherAttribute();
			_gachaWeatherTypeDisplay.gameObject.SetActive(true);
			_gachaWeatherTypeDisplay.SetSprite(gachaWeatherAttribute);
		}, 0.5f);
	}

	private void SetupGachaTypeView(GachaGroupData.GachaType gachaType)
	{
		bool isGoldType = (gachaType == GachaGroupData.GachaType.Gold);

		foreach (GameObject goldOnlyObject in _activeObjectsWhenGold)
		{
			goldOnlyObject.SetActive(isGoldType);
		}

		NaviTab tab;
		// Voucher and Point map to the Ticket tab and Event to SpecialTicket. Gold and any other
		// type fall to the Gold tab.
		switch (gachaType)
		{
			case GachaGroupData.GachaType.GachaVoucher: //! チケットガチャ
			case GachaGroupData.GachaType.GachaPoint:   //! ポイントガチャ
				tab = NaviTab.Ticket;
				break;
			case GachaGroupData.GachaType.Event:   //! 新イベントガチャ
				tab = NaviTab.SpecialTicket;
				break;
			default:
				tab = NaviTab.Gold;
				break;
		}

		string key = StringUtil.CamelToSnake(tab.ToString());
		_headerTitle = Localization.instance.Get(string.Format("header_gacha_{0}", key));


		_menuTabController.ChangeTabView((int)tab, true);
	}

	private void OnTapGoldCampaign()
	{
		// Opens the same gold shop scene as OnTapPurchaseGold.
		Singleton<SceneManager>.Instance.ChangeScene<ShopPurchaseGoldScene>();
	}

	private void OnTapPurchaseGold()
	{
		Singleton<SceneManager>.Instance.ChangeScene<ShopPurchaseGoldScene>();
	}

	private void OnMenuItemClick(int tab)
	{
		// Tapping the tab that is already selected does nothing, not even the button sound.
		if (_menuTabController.CurrentTab == tab)
		{
			return;
		}
		Singleton<SoundManager>.Instance.PlaySE(SeId.Button);

		NaviTab naviTab = (NaviTab)tab;
		switch (naviTab)
		{
			case NaviTab.Gold:
				GetGachaGroupInfoList(GachaGroupData.GachaType.Gold);
				break;
			case NaviTab.Ticket:
				// The tutorial's ticket tab shows the list cached in the tutorial state instead of
				// fetching from the server.
				if (MyUserData.Instance.IsInGachaTutorial())
				{
					ChangeGachaTypeForTutorial();
				}
				else
				{
					// Uses the same flag as InitWithParam, so the ticket tab requests Voucher in
					// place of Point whenever the new ticket gacha is enabled.
					GetGachaGroupInfoList(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_New_Ticket_Gacha) ? GachaGroupData.GachaType.GachaVoucher : GachaGroupData.GachaType.GachaPoint);
				}
				break;
			case NaviTab.SpecialTicket:
				GetGachaGroupInfoList(GachaGroupData.GachaType.Event);
				break;
		}
	}

	private void OnWikiLinkButtonClick()
	{
		// Only the Yes button leaves the app; No just closes the dialog.
		DialogWindow.Open(
			title: Localization.instance.Get("confirm"),
			body: Localization.instance.Get("transition_to_out_of_app_confirm_message"),
			buttonParams1: new Button.ButtonParams(
				spriteName: Button.CommonButtonSpriteName.No,
				onClicked: null),
			buttonParams2: new Button.ButtonParams(
				spriteName: Button.CommonButtonSpriteName.Yes,
				onClicked: () =>
				{
					OpenLink(string.Empty);
				},
				playSound: SeId.None));
	}

	private void GetGachaGroupInfoList(GachaGroupData.GachaType gachaType)
	{
		// Icon and face are cleared before the request, and on failure they stay cleared, since
		// the error goes straight to HandleError.
		SetGachaWeatherAttributeSprite(GachaGroupData.GachaWeatherAttribute.None);
		ChangeCharacterFace(GachaGroupData.GachaWeatherAttribute.None);

		// No group id is passed, so a tab switch opens on the first page of the new list.
		GachaProcess.Instanse.GetGachaGroupInfoList(
			gachaType,
			new int?(),
			(newGachaType, gachaGroupInfoList) =>
			{
				SetupGachaTypeView(newGachaType);
				ChangeHeader(false, string.Empty);
				_gachaGroupPageManager.SetUp(gachaGroupInfoList, 0, true, () =>
				{
					GachaGroupData.GachaWeatherAttribute gachaWeatherAttribute = _gachaGroupPageManager.GetCurrentGachaWeatherAttribute();
					SetGachaWeatherAttributeSprite(gachaWeatherAttribute);
					ChangeCharacterFace(gachaWeatherAttribute);
				}, () =>
				{
					OnSlideStart();
				}, () =>
				{
					OnSlideEnd();
				});
			},
			Singleton<SystemMessageManager>.Instance.HandleError
			);
	}

	private void ChangeGachaTypeForTutorial()
	{
		// Removes the spotlight from the ticket tab before the list swaps in.
		Beltelio.Singleton<TutorialManager>.Instance.spotlight.Hide();

		GachaTutorialState gachaTutorialState = TutorialServiceGenerated.New().GetGachaTutorialState();

		// 切り替わった演出
		SetupGachaTypeView(GachaGroupData.GachaType.GachaVoucher);
		ChangeHeader(false, string.Empty);
		// Once the pages are ready, the spotlight moves to the first page's decide button; the
		// NPC's face is not changed on this path.
		_gachaGroupPageManager.SetUp(gachaTutorialState.ticketGachaGroupInfoList, 0, true, () =>
		{
			GachaGroupData.GachaWeatherAttribute gachaWeatherAttribute = _gachaGroupPageManager.GetCurrentGachaWeatherAttribute();
			SetGachaWeatherAttributeSprite(gachaWeatherAttribute);
			Beltelio.Singleton<TutorialManager>.Instance.SpotlightThenChangeLayer(_gachaGroupPageManager.GetFirstPageDecideButtonObject());
		}, null, null);
	}

	public override void OnGlobalNaviBack()
	{
		// Falls back to the town scene when there is no earlier scene to return to.
		if (!Singleton<SceneManager>.Instance.BackScene())
		{
			Singleton<SceneManager>.Instance.ChangeScene<TownScene>();
		}
	}

	private void SetupAdVideoBalloon()
	{
		UserAdVideoData adVideo = MyUserData.Instance.GetUserAdVideo(AdVideoRewardType.PokeG);
		// The balloon shows only when the ad video feature is enabled and the user has an ad video
		// record that reports itself available; a missing record hides it.
		_adVideoBalloon.SetActive(ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Ad_Video) && adVideo != null && adVideo.IsAvailable());
	}
}
