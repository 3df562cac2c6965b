/*
 * Runs the shop's top screen, where a main menu and an item-category menu slide horizontally in
 * place of each other. The main menu is the event one when any event shop items exist, otherwise
 * the normal one. Init reads campaign banner and pickup data. CoLoad fetches their assets and
 * holds back base.InitAsync until every started load has called back. StartScene places the menus
 * for the current state and sets up the character's speech bar. Each tap handler either slides
 * between states through CoSlideMenu or changes scene, and all of them ignore input while a slide
 * runs.
 */
using Beltelio;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Assets;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using HoloAPI = global::Holoville.HOTween.HOTween;
using HoloTweener = global::Holoville.HOTween.Tweener;

public class ShopTopScene : SceneRoot
{
	/// <summary>
	/// Top shows the main menu, while Buy and Sell show the item-category menu with its buy or sell
	/// submenu; a State passed as the scene parameter opens the scene straight in Buy or Sell.
	/// </summary>
	public enum State
	{
		Top,
		Buy,
		Sell
	}
	[SerializeField]
	private Transform _shopPickupButtonRoot;
	[SerializeField]
	private GameObject _topMenuRoot;
	[SerializeField]
	private GameObject _chooseItemMenuRoot;
	[SerializeField]
	private GameObject _chooseBuyItemMenu;
	[SerializeField]
	private GameObject _chooseSellItemMenu;
	[SerializeField]
	private GameObject _eventRoot;
	[SerializeField]
	private UISprite _eventButtonSprite;
	[SerializeField]
	private GameObject[] _bannerObjects;
	[SerializeField]
	private UIAtlas _bannerAtlas;
	[SerializeField]
	private UISprite[] _campaignIcons;
	[SerializeField]
	private CharacterSerifScene.Param _characterSerifParam;
	[SerializeField]
	private BarWithTitle.Param _barWithTitleParam;
	/// <summary>
	/// Not fetched under isAppleGuard. isPocketGoldCampaign is true exactly when this holds data,
	/// and that decides whether the banner objects show, which balloon colour is used and which
	/// line the character says on Top.
	/// </summary>
	private BannerLargeData _bannerData;
	private bool isPocketGoldCampaign { get { return _bannerData != null; } }
	/// <summary>
	/// Whichever of _eventRoot or _topMenuRoot Init activated; StartScene and CoSlideMenu move this
	/// root, and the other stays hidden.
	/// </summary>
	private GameObject _mainRoot;
	private CharacterSerifScene _characterSerif;
	private ShopPickupData _shopPickupData;
	/// <summary>
	/// Clone of the pickup bundle's prefab made in CoLoad; it stays null when there is no pickup
	/// data or the load returned nothing, and Format destroys it.
	/// </summary>
	private GameObject _shopPickupButton;
	private bool hasShopPickupCharacterSerif { get { return _shopPickupData != null && !string.IsNullOrEmpty(_shopPickupData.characterSerif); } }
	private ShopTopScene.State _state;
	/// <summary>
	/// Set from the start of a CoSlideMenu tween until it completes; every tap handler and
	/// OnGlobalNaviBack return early while it is set, so no second relative slide can start from a
	/// half-moved position.
	/// </summary>
	private bool _isSliding;
	public override void Awake()
	{
		// The header, navigation and the character's speech bar come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene", "CharacterSerifScene" };
		base.Awake();
		// The scene file wired each menu's buttons to these handlers (a button per handler, named after it); the event root,
		// which takes the top menu's place while the event shop sells, holds the top menu's buttons and the event's.
		object[] taps = { _topMenuRoot, "BuyItem", _topMenuRoot, "BuyGold", _topMenuRoot, "SellItem", _topMenuRoot, "ExchangeGold", _eventRoot, "Event",
			_eventRoot, "BuyItem", _eventRoot, "BuyGold", _eventRoot, "SellItem", _eventRoot, "ExchangeGold",
			_chooseBuyItemMenu, "AvatarItem", _chooseBuyItemMenu, "Other", _chooseSellItemMenu, "GameItem", _chooseSellItemMenu, "AvatarItem",
			_chooseSellItemMenu, "Other", _chooseSellItemMenu, "ExtensionAndSkillBook" };
		// Reads taps in pairs: entry i is the parent root and entry i+1 the handler suffix, so
		// each pair yields one child named "_" plus the suffix whose UIButtonMessage calls "OnTap"
		// plus the suffix on this scene; e.g. (_chooseSellItemMenu, "Other") calls OnTapOther.
		for (int i = 0; i < taps.Length; i += 2)
		{
			GameObject button = new GameObject("_" + taps[i + 1]);
			button.transform.parent = ((GameObject)taps[i]).transform;
			UIButtonMessage m = button.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTap" + taps[i + 1];
		}
	}

	/// <summary>
	/// Evaluated anew on each read: true when GetAllShopItems(true) returns at least one item.
	/// </summary>
	private bool isEvent { get { return MasterDataManager.GetAllShopItems(true).Count > 0; } }

	public override BgmId bgmId
	{
		get { return BgmId.Shop; }
	}
	public override void InitWithParam(object sceneParam)
	{
		// Any other or missing parameter falls back to Top.
		if (sceneParam != null && sceneParam is ShopTopScene.State)
		{
			_state = (ShopTopScene.State)sceneParam;
		}
		else
		{
			_state = ShopTopScene.State.Top;
		}
		base.InitWithParam(sceneParam);
	}
	public override void Init()
	{
		bool isAppleGuard = ApplicationLogic.Instance.isAppleGuard;
		if (!isAppleGuard)
		{
			_bannerData = MasterDataManager.GetGoldCampaignBanner();
		}
		_shopPickupData = MasterDataManager.GetCurrentShopPickupData();
		// Only one of the two menu roots is active, and _mainRoot points at that one.
		_mainRoot = (isEvent ? _eventRoot : _topMenuRoot);
		_eventRoot.SetActive(isEvent);
		_topMenuRoot.SetActive(!isEvent);
		// InitWithParam runs after Init, so the state it takes from the scene parameter replaces this reset.
		this._state = ShopTopScene.State.Top;
		// The event button uses the "btn_shop_lp" sprite when GetShopItems returns any LoveCard
		// items with the flag set, otherwise "btn_eventshop".
		string text = "btn_eventshop";
		List<ShopItemDataEntity> shopItems = MasterDataManager.GetShopItems(ItemBase.ItemType.LoveCard, true);
		if (shopItems != null && shopItems.Count > 0)
		{
			text = "btn_shop_lp";
		}
		_eventButtonSprite.spriteName = text;
		base.Init();
	}
	public override void InitAsync(System.Action onComplete)
	{
		StartCoroutine(CoLoad(onComplete));
	}

	private IEnumerator CoLoad(System.Action onComplete)
	{
		// Counts loads still outstanding: each branch increments it before BeginLoad, and its
		// ContinueWith callback decrements it whether the result is null or not.
		int loadCount = 0;

		if (_bannerData != null)
		{
			++loadCount;
			var assetInfo = AssetInfo.FromShopTopBanner(_bannerData);
			this.GetContext().BeginLoad<UIAtlas>(assetInfo.AssetBundleName, assetInfo.AssetName).ContinueWith(
				(op) =>
				{
					--loadCount;
					// On success the loaded atlas becomes _bannerAtlas's replacement and the
					// banners show; MakePixelPerfect runs on each campaign icon after the swap so
					// the icons take the new sprites' sizes. A null result hides the banners
					// instead.
					if (op.Result != null)
					{
						_bannerAtlas.replacement = op.Result;
						ActiveBannerObjects(true);

						if (_campaignIcons != null)
						{
							foreach (UISprite i in _campaignIcons)
							{
								if (i != null)
								{
									i.MakePixelPerfect();
								}
							}
						}
					}
					else
					{
						ActiveBannerObjects(false);
					}
				});
		}
		else
		{
			// No campaign data: the banners are hidden without loading anything.
			ActiveBannerObjects(false);
		}

		if (_shopPickupData != null)
		{
			++loadCount;
			var bundleName = _shopPickupData.assetbundleName;
			// The bundle name doubles as the asset name inside the bundle; a null result leaves
			// _shopPickupButton null, so no pickup button appears.
			this.GetContext().BeginLoad<GameObject>(bundleName, bundleName).ContinueWith(
				(op) =>
				{
					--loadCount;
					if (op.Result != null)
					{
						// The clone goes under _shopPickupButtonRoot, and its child buttons are
						// set up to message this scene.
						_shopPickupButton = ObjectUtil.CloneGameObject(op.Result, _shopPickupButtonRoot);
						ComponentSetupper.FindAndAddComponentInChildren(_shopPickupButton);
						ComponentSetupper.FindAndSetupButtonInChildren(_shopPickupButton, this.gameObject);
						// as the pickup bundle's prefab wired: its button taps OnTapPickup
						WireTaps(new GameObject[] { _shopPickupButton }, new string[] { "OnTapPickup" });
					}
				});
		}

		// Polls once per frame, so base.InitAsync and onComplete run only after every started load
		// has called back; with no banner and no pickup, loadCount is 0 and it continues at once.
		while (0 < loadCount)
		{
			yield return new WaitForEndOfFrame();
		}

		base.InitAsync(onComplete);
	}

	public override void StartScene()
	{
		// The speech bar is a parent scene, loaded after this scene's Init: it is set up here.
		_characterSerif = Beltelio.Singleton<SceneManager>.Instance.GetScene<CharacterSerifScene>();
		_characterSerif.Setup(_characterSerifParam, _barWithTitleParam);
		// Places the menus without animation at the positions CoSlideMenu moves between. On Top
		// the main menu sits at x 0 and the item menu off at x 1000; on Buy or Sell the main menu
		// sits at x -1000 and the item menu at x 0.
		switch (_state)
		{
			case ShopTopScene.State.Top:
				_mainRoot.transform.localPosition = Vector3.zero;
				_chooseItemMenuRoot.transform.localPosition = new Vector3(1000f, 0f, 0f);
				break;
			case ShopTopScene.State.Buy:
			case ShopTopScene.State.Sell:
				_mainRoot.transform.localPosition = new Vector3(-1000f, 0f, 0f);
				_chooseItemMenuRoot.transform.localPosition = Vector3.zero;
				break;
		}
		ChangeStateLabel();
		UpdateCharacterSerifBalloon();
		// The opening line depends on the state, as chosen by GetCharaMessage.
		this._characterSerif.Appear(this.GetCharaMessage(this._state), null);
		base.StartScene();
	}
	private void UpdateCharacterSerifBalloon()
	{
		// The yellow balloon is used only on Top, and only when there is a campaign or pickup line
		// to call out.
		CharacterSerifScene.BalloonColor balloonColor = ((this._state == ShopTopScene.State.Top && (isPocketGoldCampaign || hasShopPickupCharacterSerif)) ? CharacterSerifScene.BalloonColor.Yellow : CharacterSerifScene.BalloonColor.Brown);
		this._characterSerif.SetBalloonColor(balloonColor);
	}
	public override void Format()
	{
		// Restores the defaults so a reused scene starts on Top with input enabled, and removes
		// the cloned pickup button so that the next clone from CoLoad does not stack on it.
		this._isSliding = false;
		this._state =  ShopTopScene.State.Top;
		
		if(_shopPickupButton != null) {
			Destroy(_shopPickupButton);
		}
		base.Format();
	}

	private void ActiveBannerObjects(bool isActive)
	{
		if (_bannerObjects != null)
		{
			foreach (GameObject i in _bannerObjects)
			{
				if (i != null)
				{
					i.SetActive(isActive);
				}
			}
		}
	}

	public override void OnGlobalNaviBack()
	{
		if (this._isSliding)
		{
			return;
		}

		// On Top, back leaves the shop; from Buy or Sell it slides back to Top instead.
		switch (_state)
		{
			case ShopTopScene.State.Top:
				Beltelio.Singleton<SceneManager>.Instance.BackScene();
				break;
			case ShopTopScene.State.Buy:
			case ShopTopScene.State.Sell:
				StartCoroutine(CoSlideMenu(ShopTopScene.State.Top));
				break;
		}
	}

	/// <summary>
	/// 購入メニュー：装備購入タップ
	/// </summary>
	private void OnTapBuyItem()
	{
		if (this._isSliding)
		{
			return;
		}

		// Slides from the main menu to the item menu with the buy submenu shown.
		StartCoroutine(CoSlideMenu(ShopTopScene.State.Buy));
	}
	/// <summary>
	/// 購入メニュー：ゴールド購入タップ
	/// </summary>
	private void OnTapBuyGold()
	{
		if (this._isSliding)
		{
			return;
		}

		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<ShopPurchaseGoldScene>(null, true);
	}
	/// <summary>
	/// 売却メニュー：売却タップ
	/// </summary>
	private void OnTapSellItem()
	{
		if (this._isSliding)
		{
			return;
		}

		StartCoroutine(CoSlideMenu(ShopTopScene.State.Sell));
	}
	/// <summary>
	/// 売却メニュー：お金に変換タップ
	/// </summary>
	private void OnTapExchangeGold()
	{
		if (this._isSliding)
		{
			return;
		}

		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<ShopExchangeGoldScene>(null, true);
	}
	/// <summary>
	/// ゴールドイベントに移動
	/// </summary>
	private void OnTapEvent()
	{
		if (this._isSliding)
		{
			return;
		}
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<ShopEventScene>(null, true);
	}
	/// <summary>
	/// PICKUPに移動する
	/// </summary>
	private void OnTapPickup()
	{
		if (this._isSliding || _shopPickupData == null)
		{
			return;
		}
		// Passes the pickup id as the next scene's parameter; the early return above handles a tap
		// when no pickup data was read.
		Beltelio.Singleton<SceneManager>.Instance.ChangeScene<ShopPickupScene>(_shopPickupData.id, true);
	}
	/// <summary>
	/// 上段：ゲーム内装備タップ
	/// </summary>
	private void OnTapGameItem()
	{
		if (this._isSliding)
		{
			return;
		}
		// Only Sell leads to a game item screen; in Buy this tap does nothing.
		switch (_state)
		{
		case State.Buy:
			break;
		case State.Sell:
			Beltelio.Singleton<SceneManager>.Instance.ChangeScene<ShopSellGameItemScene>(null, true);
			break;
		}
	}
	/// <summary>
	/// 中段上：アバター装備タップ
	/// </summary>
	private void OnTapAvatarItem()
	{
		if (_isSliding)
		{
			return;
		}
		switch (_state)
		{
			case State.Buy:
				Beltelio.Singleton<SceneManager>.Instance.ChangeScene<ShopAvatarItemScene>(null, true);
				break;
			case State.Sell:
				Beltelio.Singleton<SceneManager>.Instance.ChangeScene<ShopSellAvatarItemScene>(null, true);
				break;
		}
	}
	/// <summary>
	/// 中段下：種・ペット：タップ
	/// </summary>
	private void OnTapOther()
	{
		if (_isSliding)
		{
			return;
		}
		switch (_state)
		{
			case State.Buy:
				// Both open their lists with ListType.All, in ShopOtherScene for Buy or in
				// ShopSellOtherScene for Sell.
				ShopOtherScene.OpenOther(ItemListSceneBase.ListType.All);
				break;
			case State.Sell:
				ShopSellOtherScene.OpenOther(ItemListSceneBase.ListType.All);
				break;
		}
	}
	/// <summary>
	/// 下段：アクセ、スキルスクロール
	/// </summary>
	private void OnTapExtensionAndSkillBook()
	{
		if (_isSliding)
		{
			return;
		}
		// Only Sell opens a list here; in Buy the tap does nothing.
		switch (_state)
		{
			case State.Buy:
				break;
			case State.Sell:
				ShopSellOtherScene.OpenExtensionAndSkillBook(ItemListSceneBase.ListType.All);
				break;
		}
	}

	/// <summary>
	/// メニュースライドアニメーション
	/// </summary>
	private IEnumerator CoSlideMenu(ShopTopScene.State next)
	{
		// Sliding to the current state does nothing and leaves _isSliding unset.
		if (this._state == next)
		{
			yield break;
		}

		HoloTweener tw = null;
		// Both tweens are relative and move each menu by 1000. Going to Buy or Sell, the main menu
		// goes from 0 to -1000 and the item menu from 1000 to 0; back to Top, both move +1000 to
		// restore 0 and 1000. This holds only when a slide starts from StartScene's positions or a
		// finished slide.
		Vector3 topMenuRelativePos = new Vector3((next == ShopTopScene.State.Top ? 1000f : -1000f), 0f, 0f);
		Vector3 itemMenuRelativePos = Vector3.zero;

		switch (next)
		{
			case ShopTopScene.State.Top:
				itemMenuRelativePos = new Vector3(1000f, 0f, 0f);
				break;
			case ShopTopScene.State.Buy:
				// The item menu root and the matching submenu are activated before the tween so
				// they are visible while sliding in; going back to Top leaves them as they are.
				_chooseItemMenuRoot.SetActive(true);
				_chooseBuyItemMenu.SetActive(true);
				_chooseSellItemMenu.SetActive(false);
				itemMenuRelativePos = new Vector3(-1000f, 0f, 0f);
				break;
			case ShopTopScene.State.Sell:
				_chooseItemMenuRoot.SetActive(true);
				_chooseBuyItemMenu.SetActive(false);
				_chooseSellItemMenu.SetActive(true);
				itemMenuRelativePos = new Vector3(-1000f, 0f, 0f);
				break;
		}
		// State, balloon colour, character line and title all switch at the start of the slide,
		// not when it ends.
		this._state = next;
		UpdateCharacterSerifBalloon();
		this._characterSerif.character.PlayMessage(this.GetCharaMessage(this._state), null, 0f);
		ChangeStateLabel();
		this._isSliding = true;
		tw = HoloAPI.To(_mainRoot.transform, 0.3f, new global::Holoville.HOTween.TweenParms().Prop("localPosition", topMenuRelativePos, true).Ease(global::Holoville.HOTween.EaseType.EaseInOutExpo));
		HoloAPI.To(_chooseItemMenuRoot.transform, 0.3f, new global::Holoville.HOTween.TweenParms().Prop("localPosition", itemMenuRelativePos, true).Ease(global::Holoville.HOTween.EaseType.EaseInOutExpo));
		
		// Only the main menu's tweener is watched; both tweens start together and run for 0.3 s.
		while (!tw.isComplete)
		{
			yield return 0;
		}
		this._isSliding = false;
	}
	/// <summary>
	/// Starts a relative 0.3 s localPosition tween on target with default easing and returns it.
	/// </summary>
	private HoloTweener SlideMenuRoot(ref Transform target, Vector3 relativePos)
	{
		var tw = HoloAPI.To(target, 0.3f, new global::Holoville.HOTween.TweenParms().Prop("localPosition", relativePos, true));
		return tw;
	}
	private string GetCharaMessage(ShopTopScene.State state)
	{
		// Top picks by priority: the pickup's own line when it has one, then the gold campaign
		// line, then the welcome line with the main player's name filled into its format string.
		string result = string.Empty;
		switch (state)
		{
			case ShopTopScene.State.Top:
                if (hasShopPickupCharacterSerif)
                {
                    result = _shopPickupData.characterSerif;
                }
                else if (isPocketGoldCampaign)
				{
					result = Localization.instance.Get("shop_top_chara_talk_pocket_gold_campaign");
				}
                else
                {
					result = string.Format(Localization.instance.Get("shop_top_chara_talk_welcome"), MyUserData.Instance.mainPlayer.name);
				}
				break;
			case ShopTopScene.State.Buy:
				result = Localization.instance.Get("shop_top_chara_talk_buy");
				break;
			case ShopTopScene.State.Sell:
				result = Localization.instance.Get("shop_top_chara_talk_sell");
				break;
		}
		return result;
	}
	private void ChangeStateLabel()
	{
		// Titles are fixed strings per state rather than Localization keys, passed to the speech
		// bar's UpdateTitle.
		string text = string.Empty;
		switch (_state)
		{
		case State.Top:
			text = "選單";
			break;
		case State.Buy:
			text = "購買道具";
			break;
		case State.Sell:
			text = "賣出道具";
			break;
		}
		this._characterSerif.UpdateTitle(text);
	}
	public override string GetHeader()
	{
		return Localization.instance.Get("header_shop_top");
	}
	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}
	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}
	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.Town;
	}
}
