/*
 * Drives a tabbed, sortable item list scene whose rows come from subclass hooks. The list types
 * come from the scene parameter, which is either an ItemListSceneParam built by the static helpers
 * and OpenInternal, or a comma-separated string. SetupTab turns the number of types into one of
 * four tab controllers, or into no tab bar. StartScene and each tab choice run SetList, which asks
 * the overridable Set… hooks to fill _paramList for the current type. ShowList then sorts that
 * list and passes it to the LoopListContainer in a coroutine at the end of the frame, while
 * purchase callbacks registered in InitAsync keep the gold and coin numbers current until Format
 * removes them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero;
using Obtero.Models.Data;

public class ItemListSceneBase : SceneRoot, IDisplayCoinAndGoldScene {
	/// <summary>
	/// Height given back to the list's clip area when there is no tab bar; see SetupAsNoTab.
	/// </summary>
	private const float _tabHeight = 100;
	/// <summary>
	/// Kinds of content a tab can show. All merges every other type the scene lists, and
	/// ShowOnlyItem has no tab name or empty text and is only acted on inside the All tab.
	/// </summary>
	public enum ListType {
		All,
		Card,
		Drink,
		Extension,
		EventItem,
		GachaTicket,
		SkillBook,
		CutieItem,
		ShowOnlyItem,
	}

	/// <summary>
	/// Row count passed to StartSlide when CoSetForSlide redraws the list.
	/// </summary>
	public static readonly int SLIDE_ITEM_NUM = 7;

	public class ItemListSceneParam {
		/// <summary>
		/// Tabs in display order. Its Count, from 1 to 5, picks the tab controller in SetupTab, and
		/// defaultTab and every tab index index into it.
		/// </summary>
		public List<ListType> listTypeList;
		/// <summary>
		/// Extra types merged only into the All tab's contents, without a tab of their own; may be
		/// null.
		/// </summary>
		public List<ListType> addingListTypes;
		/// <summary>
		/// Index into listTypeList of the tab shown first.
		/// </summary>
		public int defaultTab = 0;
		public string header;

		public ItemListSceneParam() {
		}

		public ItemListSceneParam(ListType[] listTypes, int defaultTab, string header) {
			this.listTypeList = new List<ListType>(listTypes);
			this.defaultTab = defaultTab;
			this.header = header;
			this.addingListTypes = null;
		}
	}

	/// <summary>
	/// Both "other" presets list the same four tabs and differ only in what the All tab also pulls
	/// in: ShowOnlyItem here, and ShowOnlyItem plus EventItem in GetOtherSceneParam.
	/// </summary>
	protected static ItemListSceneParam GetBuyOtherSceneParam() {
		return new ItemListSceneParam(new ListType[]{ ListType.All, ListType.Card, ListType.Drink, ListType.CutieItem }, 0, Localization.instance.Get("header_other")) {
			addingListTypes = new List<ListType>() { ListType.ShowOnlyItem }
		};
	}

	protected static ItemListSceneParam GetOtherSceneParam() {
		return new ItemListSceneParam(new ListType[]{ ListType.All, ListType.Card, ListType.Drink, ListType.CutieItem }, 0, Localization.instance.Get("header_other")) {
			addingListTypes = new List<ListType>() { ListType.ShowOnlyItem, ListType.EventItem }
		};
	}

	/// <summary>
	/// A single type, so SetupTab hides the tab bar and widens the list instead.
	/// </summary>
	protected static ItemListSceneParam GetBuyEventSceneParam() {
		ItemListSceneParam param = new ItemListSceneParam(new ListType[]{ ListType.EventItem }, 0, Localization.instance.Get("header_shop_event"));
		return param;
	}

	protected static ItemListSceneParam GetExtensionAndSkillBookSceneParam() {
		ItemListSceneParam param = new ItemListSceneParam(new ListType[]{ ListType.All, ListType.Extension, ListType.SkillBook }, 0, Localization.instance.Get("header_extension_and_skill_book"));
		return param;
	}

	/// <summary>
	/// Selects the tab that shows listType and switches scene. The param object is changed in
	/// place, and a listType missing from it falls back to tab 0 with a warning. Example: with
	/// GetExtensionAndSkillBookSceneParam and SkillBook, defaultTab becomes 2.
	/// </summary>
	protected static void OpenInternal(System.Type scene, ItemListSceneParam parameter, ListType listType) {
		if (!parameter.listTypeList.Contains(listType)) {
			Debug.LogWarning("could not find specified list type from tab parameter.");
			parameter.defaultTab = 0;
		} else {
			parameter.defaultTab = parameter.listTypeList.IndexOf(listType);
		}

		Beltelio.Singleton<SceneManager>.Instance.ChangeScene(scene, parameter, true);
	}

	[SerializeField]
	protected NumberImage currentGoldNumber;
	[SerializeField]
	protected NumberImage currentCoinNumber;

	[SerializeField]
	protected GameObject _tabRoot;

	protected ItemListSceneParam _param;
	[SerializeField]
	protected LoopListContainer _listContainer;
	protected TabController _tabController;
	[SerializeField]
	protected TabController _tab2Controller;
	[SerializeField]
	protected TabController _tab3Controller;
	[SerializeField]
	protected TabController _tab4Controller;
	[SerializeField]
	protected TabController _tab5Controller;
	[SerializeField]
	protected UILabel _noItemLabel;
	[SerializeField]
	protected SortMenuButton _sortMenuButton;
	/// <summary>
	/// Type of the tab being shown; SetList reads it.
	/// </summary>
	protected ListType _listType;

	/// <summary>
	/// Rows for the current type. Each SetList rebuilds it empty, and only subclass overrides of
	/// the Set… hooks add to it; sorting casts every entry to OtherItemListItem.Param.
	/// </summary>
	protected List<ListItemParam> _paramList;

	/// <summary>
	/// False unless a subclass sets it. While false, SortListParam keeps the order the hooks
	/// produced and the sort button sprite is not updated.
	/// </summary>
	protected  bool _useSort;

	/// <summary>
	/// Tie-breaker for SortListParam, used when the chosen sort type differs from it.
	/// </summary>
	protected SortUtil.SortInfo _baseSort = new SortUtil.SortInfo(Const.SortType.GetDate, Const.SortOrder.Ascending);
	protected SortUtil.SortInfo _defaultSort = new SortUtil.SortInfo(Const.SortType.GetDate, Const.SortOrder.Ascending);
	/// <summary>
	/// Starts as a Clone of _defaultSort and is then changed in place by OnSelectSort through Set.
	/// </summary>
	protected SortUtil.SortInfo _currentSort;
	/// <summary>
	/// Sort types offered in the sort menu window.
	/// </summary>
	protected Const.SortType[] _sortTypes = new Const.SortType[] {
		Const.SortType.GetDate,
		Const.SortType.Amount,
	};

	/// <summary>
	/// Last selected tab, compared with the next one to pick the slide direction; starts at 0.
	/// </summary>
	protected int _tabIndex;
	protected string _header;

	private delegate int SortDelegate(OtherItemListItem.Param a, OtherItemListItem.Param b, Const.SortOrder order);

	public override void Awake() {
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file gave the list its item prefab.
		_listContainer.SetListItemPrefab(Resources.Load<OtherItemListItem>("OtherItemListItem"));
		// as the prefab did: the no-item label sat under the list's no-item root, shown only with it
		_noItemLabel.transform.parent = _listContainer.NoItemRoot.transform;
		_currentSort = _defaultSort.Clone();
		// as the scene file wired: the sort button taps OnTapSort
		WireTaps(new GameObject[] { _sortMenuButton.gameObject }, new string[] { "OnTapSort" });
		// as the scene file held them: each tab controller's two to five tabs, reporting to OnSelectTab
		TabController[] tabControllers = { _tab2Controller, _tab3Controller, _tab4Controller, _tab5Controller };
		for (int i = 0; i < tabControllers.Length; i++) {
			for (int tab = 0; tab < i + 2; tab++) tabControllers[i].AddLabelTabs("_tab" + tab);
			tabControllers[i].SetReceiver(gameObject, "OnSelectTab");
		}
	}

	/// <summary>
	/// _listType starts as All, and InitWithParam replaces it from the parameter.
	/// </summary>
	public override void Init() {
		base.Init();
		_listType = ListType.All;
	}

	/// <summary>
	/// Accepts an ItemListSceneParam, whose defaultTab must be a valid index into listTypeList, or
	/// a string "header,defaultTab,type,…". Anything else, null included, only logs an error.
	/// </summary>
	public override void InitWithParam(object sceneParam) {
		base.InitWithParam(sceneParam);
		if (sceneParam != null && sceneParam is ItemListSceneParam) {
			_param = sceneParam as ItemListSceneParam;
			_header = _param.header;
			_listType = _param.listTypeList[_param.defaultTab];
		} else if (sceneParam != null && sceneParam is string) {
			// RemoveEmptyEntries drops empty pieces, so "A,,0,Card" counts as three parts: header
			// A, tab 0, type Card.
			string[] split = ((string)sceneParam).Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);

			// Three to seven parts give one to five list types, the same range SetupTab supports.
			if (split.Length < 3 || split.Length > 7) {
				Debug.LogError("scene parameter is too many or few.");
				// On this path _param is left with an empty list, so the scene opens with no tabs.
				_param = new ItemListSceneParam();
				_param.listTypeList = new List<ListType>();
				return;
			}

			_param = new ItemListSceneParam();
			_param.listTypeList = new List<ListType>();
			_param.header = split[0];
			_header = _param.header;

			try {
				// Parts from index 2 on are enum names and are trimmed. Enum.Parse is
				// case-sensitive and throws on an unknown name; the catch below logs it and keeps
				// the types parsed so far.
				for (int i = 2; i < split.Length; i++) {
					_param.listTypeList.Add((ListType)System.Enum.Parse(typeof(ListType), split[i].Trim()));
				}
				// A non-number leaves defaultTab at 0. Example: "Items,1,All,Card" gives header
				// Items and tabs All and Card, and shows Card. An index past the last type throws
				// into the catch below.
				int.TryParse(split[1], out _param.defaultTab);
				_listType = _param.listTypeList[_param.defaultTab];
			}
			catch {
				Debug.LogError("bad parameters.");
			}
		}	else {
			Debug.LogError("scene parameter is not required.");
		}
	}

	public override void InitAsync(System.Action onComplete) {
		base.InitAsync(onComplete);
		// SetupTab must run first, because it chooses _tabController.
		SetupTab();

		_listContainer.NoItemRootSetActive(false);
		if (_tabController != null) {
			_tabController.gameObject.SetActive(true);
			// Shows the default tab on the controller SetupTab chose. With one list type there is
			// no controller, so this step is skipped.
			_tabController.ChangeTabView(_param.defaultTab, true);
		}

		// Paired with the removals in Format.
		ShopPurchaseProcess.Instanse.AddCompleteEvent(OnCompleteBuy);
		ShopPurchaseProcess.Instanse.AddPurchaseCurrencyEvent(UpdateCurrencyDisplay);
	}

	public override string GetHeader() {
		return _header;
	}
	
	/// <summary>
	/// Hides all four tab controllers and stores the one matching listTypeList.Count in
	/// _tabController for InitAsync to activate. A count of 1 drops the tab bar. A count of 0 or
	/// more than 5 logs a warning and leaves _tabController as it was.
	/// </summary>
	private void SetupTab() {
		_tabRoot.SetActive(true);
		_tab2Controller.gameObject.SetActive(false);
		_tab3Controller.gameObject.SetActive(false);
		_tab4Controller.gameObject.SetActive(false);
		_tab5Controller.gameObject.SetActive(false);

		switch (_param.listTypeList.Count) {
			case 1:
				SetupAsNoTab();
				return;
			case 2:
				_tabController = _tab2Controller;
				break;
			case 3:
				_tabController = _tab3Controller;
				break;
			case 4:
				_tabController = _tab4Controller;
				break;
			case 5:
				_tabController = _tab5Controller;
				break;
			default:
				Debug.LogWarning("item number of tab is too small or big. review the parameter.");
				return;
		}

		// Labels come from GetTabName in listTypeList order and are written through
		// TabControllerLabelSupporter; without that component the tabs keep their existing labels.
		TabControllerLabelSupporter support = _tabController.gameObject.GetComponent<TabControllerLabelSupporter>();
		if (support == null) {
			Debug.LogWarning("target tab has no `TabControllerLabelSupporter`");
			return;
		}

		List<string> texts = new List<string>();
		foreach (var listType in _param.listTypeList) {
			texts.Add(GetTabName(listType));
		}

		support.SetTabLabelTexts(texts.ToArray());
		support.nowSetting = true;
	}

	/// <summary>
	/// Hides the tab bar and enlarges the list's clip range, which NGUI stores as centre x, centre
	/// y, width and height. Moving the centre down 50 while adding 100 to the height keeps the top
	/// edge and lowers the bottom edge by 100. Example: y 0 and height 600 become y -50 and height
	/// 700, so the bottom moves from -300 to -400.
	/// </summary>
	private void SetupAsNoTab(){
		_tabRoot.SetActive(false);
		UIPanel panel = _listContainer.gameObject.GetComponent<UIPanel>();
		if (panel != null) {
			var range = panel.clipRange;
			var newRange = new Vector4(range.x, range.y - _tabHeight/2, range.z, range.w + _tabHeight);
			panel.clipRange = newRange;
		}
	}

	/// <summary>
	/// ShowOnlyItem and any unlisted type get an empty label.
	/// </summary>
	private string GetTabName(ListType listType) {
		switch (listType) {
			case ListType.All: return Localization.instance.Get("tab_name_all");
			case ListType.Card: return Localization.instance.Get("tab_name_card");
			case ListType.Drink: return Localization.instance.Get("tab_name_drink");
			case ListType.Extension: return Localization.instance.Get("tab_name_extension");
			case ListType.EventItem: return Localization.instance.Get("tab_name_event_item");
			case ListType.GachaTicket: return Localization.instance.Get("tab_name_gacha_ticket");
			case ListType.SkillBook: return Localization.instance.Get("tab_name_skill_book");
			case ListType.CutieItem: return Localization.instance.Get("tab_name_cutie_item");
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Text for the no-item label of the current type; ShowOnlyItem gives empty text.
	/// </summary>
	private string GetNoItemLabelText(ListType listType) {
		switch (listType) {
			case ListType.All: return Localization.instance.Get("other_item_no_item_all");
			case ListType.Card: return Localization.instance.Get("other_item_no_item_card");
			case ListType.Drink: return Localization.instance.Get("other_item_no_item_drink");
			case ListType.Extension: return Localization.instance.Get("other_item_no_item_extension");
			case ListType.EventItem: return Localization.instance.Get("other_item_no_item_event");
			case ListType.GachaTicket: return Localization.instance.Get("other_item_no_item_ticket");
			case ListType.SkillBook: return Localization.instance.Get("other_item_no_item_skill_book");
			case ListType.CutieItem: return Localization.instance.Get("other_item_no_item_cutie");
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Colour theme passed to the sort menu window; subclasses may override it.
	/// </summary>
	protected virtual SpriteNameUtil.ColorType _colorType {
		get {
			return SpriteNameUtil.ColorType.Default;
		}
	}

	/// <summary>
	/// Either number image may be unassigned, so each update is skipped when its field is null.
	/// </summary>
	public void UpdateGoldDisplay() {
		if (this.currentGoldNumber != null) {
			this.currentGoldNumber.SetNumber(MyUserData.Instance.gold);
		}
	}

	public void UpdateCoinDisplay() {
		if (this.currentCoinNumber != null) {
			this.currentCoinNumber.SetNumber(MyUserData.Instance.coin);
		}
	}

	protected void UpdateCurrencyDisplay() {
		UpdateGoldDisplay();
		UpdateCoinDisplay();
	}

	protected override CommonScene.NaviType GetNaviType() {
		return CommonScene.NaviType.Empty;
	}

	protected override FooterParam GetFooterParam() {
		return new FooterParam(CommonScene.FooterType.Empty, false);
	}

	/// <summary>
	/// Undoes the two registrations made in InitAsync.
	/// </summary>
	public override void Format() {
		base.Format();
		ShopPurchaseProcess.Instanse.RemoveCompleteEvent(OnCompleteBuy);
		ShopPurchaseProcess.Instanse.RemovePurchaseCurrencyEvent(UpdateCurrencyDisplay);
	}

	/// <summary>
	/// Registered for completed purchases and refreshes both currencies, as UpdateCurrencyDisplay
	/// does.
	/// </summary>
	protected void OnCompleteBuy() {
		this.UpdateGoldDisplay();
		this.UpdateCoinDisplay();
	}

	/// <summary>
	/// Every start draws with a left slide, whatever tab was used last.
	/// </summary>
	public override void StartScene() {
		UpdateSortButton();
		UpdateGoldDisplay();
		UpdateCoinDisplay();
		base.StartScene();

		SlideObject.slideDirection = SlideObject.SlideDirection.Left;
		SetList();
	}

	public override CommonScene.HeaderType GetHeaderType() {
		return CommonScene.HeaderType.Title;
	}

	/// <summary>
	/// Called through the receiver that Awake set on each tab controller.
	/// </summary>
	protected virtual void OnSelectTab(int tabIndex) {
		SetListType(tabIndex);
		SetList();
	}

	/// <summary>
	/// tabIndex indexes listTypeList. Moving to a lower index slides right, otherwise left: tab 2
	/// to tab 0 gives Right, and tab 0 to tab 1 gives Left.
	/// </summary>
	protected virtual void SetListType(int tabIndex) {
		_listType = _param.listTypeList[tabIndex];
		var index = tabIndex;
		SlideObject.slideDirection = index < _tabIndex ? SlideObject.SlideDirection.Right : SlideObject.SlideDirection.Left;
		_tabIndex = index;
	}

	/// <summary>
	/// Inverse of ListTypeToItemDataCategory for the four pairs both methods map; any other
	/// category gives null.
	/// </summary>
	protected ListType? ItemDataCategoryToListType(ItemData.Category category) {
		switch (category) {
			case ItemData.Category.CardItem:
				return ListType.Card;
			case ItemData.Category.EventItem:
				return ListType.EventItem;
			case ItemData.Category.GachaTicket:
				return ListType.GachaTicket;
			case ItemData.Category.RecoveryItem:
				return ListType.Drink;

			default:
				return null;
		}
	}

	/// <summary>
	/// Only Card, Drink, EventItem and GachaTicket have an ItemData category. The other types
	/// return null, and SetList fills them through their own hooks.
	/// </summary>
	protected ItemData.Category? ListTypeToItemDataCategory(ListType listType) {
		switch (listType) {
			case ListType.Card:
				return ItemData.Category.CardItem;
			case ListType.Drink:
				return ItemData.Category.RecoveryItem;
			case ListType.EventItem:
				return ItemData.Category.EventItem;
			case ListType.GachaTicket:
				return ItemData.Category.GachaTicket;
			default:
				return null;
		}
	}

	/// <summary>
	/// For All, the types of listTypeList and addingListTypes are merged. Those with a category go
	/// to SetAllItemList, and then the Extension, CutieItem, SkillBook and ShowOnlyItem hooks run
	/// for the types present. Example with GetOtherSceneParam: categories CardItem, RecoveryItem
	/// and EventItem, then the cutie and show-only hooks.
	/// </summary>
	protected virtual void SetList() {
		_paramList = new List<ListItemParam>();

		_noItemLabel.text = GetNoItemLabelText(_listType);

		if (_listType == ListType.All) {
			var categoryList = new List<ItemData.Category>();
			var listTypeList = new List<ListType>();
			listTypeList.AddRange(_param.listTypeList);
			if (_param.addingListTypes != null) {
				listTypeList.AddRange(_param.addingListTypes);
			}

			// A type listed twice yields its category twice, so SetItemList runs twice for it.
			foreach (var listType in listTypeList) {
				var category = ListTypeToItemDataCategory(listType);
				if (category.HasValue) {
					categoryList.Add(category.Value);
				}
			}

			SetAllItemList(categoryList);
			if (listTypeList.Contains(ListType.Extension)) {
				SetUserExtensionList();
			}
			if (listTypeList.Contains(ListType.CutieItem)) {
				SetUserCutieItemList();
			}

			if (listTypeList.Contains(ListType.SkillBook)) {
				SetSkillBookItemList();
			}

			if(listTypeList.Contains(ListType.ShowOnlyItem)) {
				SetShowOnlyItem();
			}
		} else {
			// A single type uses its category if it has one, and otherwise its own hook.
			// ShowOnlyItem adds nothing here.
			var category = ListTypeToItemDataCategory(_listType);
			if (category.HasValue) {
				SetItemList(category.Value);
			} else {
				switch (_listType) {
				case ListType.Extension:
					SetUserExtensionList();
					break;
				case ListType.SkillBook:
					SetSkillBookItemList();
					break;
				case ListType.CutieItem:
					SetUserCutieItemList();
					break;
				}
			}
		}

		ShowList();
	}

	/// <summary>
	/// Calls SetItemList once per category, in list order.
	/// </summary>
	protected virtual void SetAllItemList(List<ItemData.Category> categoryList) {
		foreach (var category in categoryList) {
			SetItemList(category);
		}
	}

	/// <summary>
	/// The base hooks add nothing; subclasses fill _paramList with OtherItemListItem.Param rows.
	/// </summary>
	protected virtual void SetItemList(ItemData.Category category) {}
	protected virtual void SetUserExtensionList() {}
	protected virtual void SetUserCutieItemList() {}
	protected virtual void SetSkillBookItemList() {}
	protected virtual void SetShowOnlyItem() {}

	/// <summary>
	/// Both paths sort first. The default path stops and restarts CoSetForSlide by name, which
	/// Unity allows for coroutines started with the string overload, so repeated calls leave one
	/// redraw pending. The isAdd path starts CoSetList through an IEnumerator, which the name-based
	/// stop does not reach.
	/// </summary>
	protected void ShowList(bool isAdd = false) {
		if (!isAdd) {
			StopCoroutine("CoSetForSlide");
			SortListParam();
			StartCoroutine("CoSetForSlide");
		} else {
			StopCoroutine("CoSetForSlide");
			SortListParam();
			StartCoroutine(CoSetList());
		}
	}

	/// <summary>
	/// Places the rows without the slide after waiting to the end of the frame, then shows the
	/// no-item root and repositions the list.
	/// </summary>
	IEnumerator CoSetList() {
		yield return new WaitForEndOfFrame();
		_listContainer.Set<OtherItemListItem>(_paramList);
		_listContainer.NoItemRootSetActive(true);
		_listContainer.Reposition(false, false, 0);
	}

	/// <summary>
	/// Empties the list and hides the no-item root at once. After the frame ends it fills the list
	/// and slides in SLIDE_ITEM_NUM rows.
	/// </summary>
	public IEnumerator CoSetForSlide() {
		_listContainer.Clear();
		_listContainer.NoItemRootSetActive(false);
		yield return new WaitForEndOfFrame();
		_listContainer.Set<OtherItemListItem>(_paramList);
		_listContainer.StartSlide(ItemListSceneBase.SLIDE_ITEM_NUM);
	}

	/// <summary>
	/// Sorts by _currentSort and, when its type differs from _baseSort, breaks ties with the base
	/// date ascending order. Example: when sorting by Amount, two rows with amount 3 fall back to
	/// date. When the types match, ties are left to List.Sort, which is not stable.
	/// </summary>
	protected virtual void SortListParam() {
		if (!_useSort) {
			return;
		}

		var currentDelegate = GetSortDelegate(_currentSort.type);
		SortDelegate defaultDelegate = _currentSort.type == _baseSort.type ? null : GetSortDelegate(_baseSort.type);
		var currentOrder = _currentSort.order;
		var defaultOrder = _baseSort.order;

		if (defaultDelegate != null) {
			_paramList.Sort((paramA, paramB) => {
				var a = (OtherItemListItem.Param)paramA;
				var b = (OtherItemListItem.Param)paramB;
				int diff = currentDelegate(a, b, currentOrder);
				if (diff == 0) {
					diff = defaultDelegate(a, b, defaultOrder);
				}
				return diff;
			});
		} else {
			_paramList.Sort((paramA, paramB) => {
				var a = (OtherItemListItem.Param)paramA;
				var b = (OtherItemListItem.Param)paramB;
				int diff = currentDelegate(a, b, currentOrder);
				return diff;
			});
		}
	}

	/// <summary>
	/// Maps a sort type to its comparer. Unlisted types get SortDummy, which treats all rows as
	/// equal.
	/// </summary>
	private SortDelegate GetSortDelegate(Const.SortType type) {
		switch (type) {
			case Const.SortType.Name:
				return SortName;
			case Const.SortType.Amount:
				return SortAmount;
			case Const.SortType.Price:
				return SortPrice;
			case Const.SortType.GetDate:
				return SortDate;
			case Const.SortType.Kind:
				return SortKind;
			case Const.SortType.Personality:
				return SortPersonality;
			case Const.SortType.SkillLevel:
				return SortSkillLevel;
			case Const.SortType.Grade:
				return SortGrade;
			default:
				return SortDummy;
		}
	}

	private int SortName(OtherItemListItem.Param a, OtherItemListItem.Param b,Const.SortOrder order) {
		return SortUtil.CompareString(a.name, b.name, order);
	}
	
	private int SortAmount(OtherItemListItem.Param a, OtherItemListItem.Param b, Const.SortOrder order) {
		return SortUtil.CompareInt(a.amount, b.amount, order);
	}

	private int SortPrice(OtherItemListItem.Param a, OtherItemListItem.Param b, Const.SortOrder order) {
		return SortUtil.CompareInt(a.price, b.price, order);
	}

	private int SortDate(OtherItemListItem.Param a, OtherItemListItem.Param b, Const.SortOrder order) {
		return SortUtil.CompareDate(a.date, b.date, order);
	}

	/// <summary>
	/// Kind compares the rows' sortOrder field.
	/// </summary>
	private int SortKind(OtherItemListItem.Param a, OtherItemListItem.Param b, Const.SortOrder order) {
		return SortUtil.CompareInt(a.sortOrder, b.sortOrder, order);
	}

	private int SortSkillLevel(OtherItemListItem.Param a, OtherItemListItem.Param b, Const.SortOrder order) {
		return SortUtil.CompareInt(a.skillLevel, b.skillLevel, order);
	}

	private int SortPersonality(OtherItemListItem.Param a, OtherItemListItem.Param b, Const.SortOrder order) {
		return SortUtil.CompareInt(a.personalityId, b.personalityId, order);
	}

	private int SortGrade(OtherItemListItem.Param a, OtherItemListItem.Param b, Const.SortOrder order) {
		return SortUtil.CompareInt(a.grade, b.grade, order);
	}

	private int SortDummy(OtherItemListItem.Param a, OtherItemListItem.Param b, Const.SortOrder order) {
		return 0;
	}

	/// <summary>
	/// Opens the sort menu over this scene with _sortTypes; the chosen SortInfo comes back through
	/// OnSelectSort.
	/// </summary>
	public void OnTapSort() {
		Beltelio.Singleton<SceneManager>.Instance.AddScene<SortMenuWindow>(null, new SortMenuWindow.Param(_sortTypes, OnSelectSort, _colorType), false);
	}

	/// <summary>
	/// Copies the choice into _currentSort and refreshes the button. It then re-sorts and redraws
	/// the existing _paramList with the slide, without calling SetList.
	/// </summary>
	protected virtual void OnSelectSort(SortUtil.SortInfo sortInfo) {
		_currentSort.Set(sortInfo);
		UpdateSortButton();
		ShowList();
	}

	protected void UpdateSortButton() {
		if (!_useSort) {
			return;
		}
		_sortMenuButton.SetSprite(_currentSort);
	}
}
