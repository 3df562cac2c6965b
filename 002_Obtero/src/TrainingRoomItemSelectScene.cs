/*
 * Lets the player pick a game item from the bat, glove and spike tabs, in one of two modes set by
 * SceneParam.isFromChange. Sort and filter settings per item type are loaded once for each mode
 * into static dictionaries that stay alive across scene instances until
 * ClearCacheOfSortAndFiltering. InitWithParam picks the mode, restores the tab from the extension
 * state, wires the list events and the footer, then builds the list. Picking an item stores it in
 * the state's selectedGameItem, the field TrainingRoomExtensionSelectScene.Init reads, and goes
 * back a scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Beltelio;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;

using SortType = Obtero.Const.SortType;

public class TrainingRoomItemSelectScene : SceneRoot {

	/// <summary>
	/// InitWithParam reads isFromChange without a null check, so this parameter is required.
	/// </summary>
	public class SceneParam {
		public bool isFromChange { get; set; }
	}
	#region 変数
	private delegate void CompleteDelegate();

	/// <summary>
	/// Worked out from the current tab on every access.
	/// </summary>
	private ItemBase.ItemType _currentTabItemType { get { return TabIndexToItemType(_tabController.CurrentTab); } }

    [SerializeField]
    private TrainingRoomItemList _itemList = null;
    [SerializeField]
    private TabController _tabController = null;
    
    private bool _isFromChange = true;
    /// <summary>
    /// Refers to one of the two static dictionaries, depending on the mode.
    /// </summary>
    private Dictionary<ItemBase.ItemType, GameItemListSettingInfo> _currentGameItemSorts;

	/// <summary>
	/// Key under which the sort settings are loaded and saved.
	/// </summary>
	static string _sortSaveKey = "trainingRoom";
    // シングルトンインスタンのためスコープ間のsortInfo共有用
    static private Dictionary<ItemBase.ItemType, GameItemListSettingInfo> _currentGameItemSortsOfConvert;
    /// <summary>
    /// One dictionary per mode, so each mode keeps its own settings while the cache lives.
    /// </summary>
    static private Dictionary<ItemBase.ItemType, GameItemListSettingInfo> _currentGameItemSortsOfUpgrade;

    [SerializeField]
	private UILabel _noItemLabel = null;

	[SerializeField]
    private GameItemListSettingFooter _sortFooter = null;

	[SerializeField]
    private ItemAmountDisplay _gameItemAmount = null;
    #endregion

    public override BgmId bgmId { get { return BgmId.Common; } }

    /// <summary>
    /// Drops both caches, so the next InitWithParam loads the saved settings again.
    /// </summary>
    public static void ClearCacheOfSortAndFiltering() {
        if (null != _currentGameItemSortsOfConvert) {
            _currentGameItemSortsOfConvert.Clear();
            _currentGameItemSortsOfConvert = null;
        }
        if (null != _currentGameItemSortsOfUpgrade) {
            _currentGameItemSortsOfUpgrade.Clear();
            _currentGameItemSortsOfUpgrade = null;
        }
    }

	public override CommonScene.HeaderType GetHeaderType() {
		return CommonScene.HeaderType.Title;
	}
	
	public override string GetHeader() {
		if (_isFromChange) {
			return Localization.instance.Get("header_training_room_change");
		} else {
			return Localization.instance.Get("header_training_room_submit");
		}
	}

	/// <summary>
	/// ゲームアイテムの一覧を取得する
	/// </summary>
	/// <returns>The user game items.</returns>
	List<UserGameItemLargeData> GetUserGameItems() {
		var l = MyUserData.Instance.userGameItems;
		// Keeps the current tab's type and leaves out default items.
		var list = l.FindAll(ugi => ugi.gameItem.type == _currentTabItemType 
                     && ugi.isDefaultItem == false);
        return list;
	}

	void SetList() {
		var settingInfo = _currentGameItemSorts[_currentTabItemType];
		var gameItems = GetUserGameItems();
		List<UserGameItemLargeData> l = null;

		// In change mode, items at maximum experience are moved to the front and both groups keep
		// their sorted order. For example, [A max, B, C max] becomes [A, C, B].
		if (_isFromChange) {
			l = settingInfo.GetList(gameItems);
			var maxItems = l.FindAll(m => m.isMaxExperiencePoint);
			l.RemoveAll(m => m.isMaxExperiencePoint);
			l.InsertRange(0, maxItems);
		} else {
			 l = settingInfo.GetList(gameItems);
		}

		// An empty list shows the filter message if items exist but the filter removes them;
		// otherwise it shows the message for the current mode.
		if (l.Count == 0) {
			if (gameItems.Count > 0 
			    && settingInfo.IsFiltered()) {
				_noItemLabel.text = Localization.instance.Get("filter_no_game_item");
			} else if (_isFromChange) {
				_noItemLabel.text = Localization.instance.Get("training_room_change_no_game_item");
			} else {
				_noItemLabel.text = Localization.instance.Get("training_room_attach_no_game_item");
			}
		}
		_itemList.RefreshList(l, _isFromChange);
	}
	#region IScene
	public override void InitAsync(System.Action onComplete) {
		base.InitAsync(onComplete);
	}

	public override void Awake() {
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		// The scene file filled the list's item prefab.
		_itemList.SetListItemPrefab(Resources.Load<TrainingRoomItemListItem>("TrainingRoomItemListItem"));
		base.Awake();

		_gameItemAmount.Setup(ProductType.GameItem);
	}

	public override void InitWithParam(object sceneParam) {
		base.InitWithParam(sceneParam);

		var param = sceneParam as SceneParam;

		this._isFromChange = param.isFromChange;

        // Each mode's settings are loaded on first use, keyed by the player's fielding position.
        if (_isFromChange) {
            if (null == _currentGameItemSortsOfConvert) {
                _currentGameItemSortsOfConvert = GameItemListSettingInfo.LoadSettingDict(_sortSaveKey, MyUserData.Instance.mainPlayer.fieldingPositionType);
            }
            _currentGameItemSorts = _currentGameItemSortsOfConvert;
        } else {
            if (null == _currentGameItemSortsOfUpgrade) {
                _currentGameItemSortsOfUpgrade = GameItemListSettingInfo.LoadSettingDict(_sortSaveKey, MyUserData.Instance.mainPlayer.fieldingPositionType);
            }
            _currentGameItemSorts = _currentGameItemSortsOfUpgrade;
        }

        // Reopens the tab last stored in the extension state.
        int tabIndex = ExtensionServiceGenerated.New().GetState().tabIndex;
        _tabController.ChangeTabView(tabIndex, true);
        _itemList.onSelectGameItem += OnSelectGameItem;
		_itemList.onLongSelectGameItem += OnLongSelectGameItem;

        _sortFooter.SetUp(_currentGameItemSorts[_currentTabItemType], SpriteNameUtil.ColorType.Default,
            onTapBack: OnTapBack,
            onChangeSort: OnSelectSort,
            getUserGameItemList: GetUserGameItems
        );

		SlideObject.slideDirection = SlideObject.SlideDirection.Left;

        SetList();
	}

	public override void StartScene() {
		base.StartScene();
	}

	public override void Format() {
		_itemList.onSelectGameItem -= OnSelectGameItem;
		_itemList.onLongSelectGameItem -= OnLongSelectGameItem;
		base.Format();
	}
	#endregion

	#region タブ
	/// <summary>
	/// The new tab index is compared with the stored one before the stored index is updated. For
	/// example, going from tab 2 to tab 0 slides Left.
	/// </summary>
	private void OnSelectTab(int tabIndex) {
		_sortFooter.UpdateSettingInfo(_currentGameItemSorts[TabIndexToItemType(tabIndex)]);
		SlideObject.slideDirection = tabIndex < ExtensionServiceGenerated.New().GetState().tabIndex ? SlideObject.SlideDirection.Left : SlideObject.SlideDirection.Right;
		SetList();
		ExtensionServiceGenerated.New().GetState().tabIndex = tabIndex;
	}
	#endregion

    private ItemBase.ItemType TabIndexToItemType(int tabIndex) {
		switch (tabIndex) {
        // Any index other than 0 to 2 falls back to Bat.
        case 0: return ItemBase.ItemType.Bat;
        case 1: return ItemBase.ItemType.Glove;
        case 2: return ItemBase.ItemType.Spike;
		}
        return ItemBase.ItemType.Bat;
	}

	#region 装着処理
	/// <summary>
	/// ゲームアイテム情報ダイヤログを開いて、更に装着画面に移動
	/// </summary>
	/// <param name="gameItem">Game item.</param>
	private void OnSelectGameItem(UserGameItemLargeData gameItem) {
		// Change mode returns at once; the other mode first shows the detail window with a select
		// button.
		if (_isFromChange) {
			//変更場合にはすぐに元画面に戻る
            SetGameItemThenBackScene(gameItem);
			return;
		}
		ShowGameItemDetail(gameItem,
			() => SetGameItemThenBackScene(gameItem));
	}
	
	private void OnLongSelectGameItem (UserGameItemLargeData gameItem) {
		if (_isFromChange) {
			// Long taps act only in change mode. Items at maximum experience that are unequipped,
			// outside equipment sets and unlocked get the window with a select button; others get
			// it without one.
			var condition = gameItem.isMaxExperiencePoint && !gameItem.isEquipped && !gameItem.isRegisteredEquipmentSet && !gameItem.isLocked;
			if (!condition) {
				var player = MyUserData.Instance.mainPlayer;
				var param = new EquipItemDialogWindow.GameItemWindowParams(player.fieldingPositionType, player.GetLeagueSyncAbility(), gameItem, player);
				Singleton<SceneManager>.Instance.AddScene<EquipItemDialogWindow>(null, param);
			}
			else {
				ShowGameItemDetail(gameItem, 
									() => SetGameItemThenBackScene(gameItem));
			}
		}
	}

    private void SetGameItemThenBackScene(UserGameItemLargeData gameItem) {
        var state = ExtensionServiceGenerated.New().GetState();
        // The pick reaches the previous scene only through the shared extension state.
        state.selectedGameItem = gameItem;
        Singleton<SceneManager>.Instance.BackScene();
    }

	/// <summary>
	/// ゲームアイテム情報画面を開く
	/// </summary>
	/// <param name="gameItem">Game item.</param>
	private void ShowGameItemDetail(UserGameItemLargeData gameItem, CompleteDelegate onSelect) {
        var player = MyUserData.Instance.mainPlayer;
        var param = new EquipItemDialogWindow.GameItemWindowParams(player.fieldingPositionType, player.GetLeagueSyncAbility(), gameItem, player);

		// Select runs the supplied callback.
		param.actionButtonParams = new Button.ButtonParams(
			Button.CommonButtonSpriteName.Select,
			() => { onSelect(); },
			SeId.OK);
		param.closeButtonParams.playSound = (int)SeId.Cancel;

		Singleton<SceneManager>.Instance.AddScene<EquipItemDialogWindow>(null, param);
	}
	#endregion

    private void OnSelectSort(GameItemListSettingInfo sortInfo) {
        // Replaces the tab's setting in the mode's static dictionary, saves it, then rebuilds the
        // list.
        _currentGameItemSorts[_currentTabItemType] = sortInfo;
        GameItemListSettingInfo.SaveSetting(_currentTabItemType, _currentGameItemSorts[_currentTabItemType], _sortSaveKey);
        SetList();
    }

	private void OnTapBack() {
		Singleton<SceneManager>.Instance.BackScene();
	}

    #region IScene
    protected override CommonScene.NaviType GetNaviType() {
        return CommonScene.NaviType.Empty;
    }

    public override CommonScene.NaviTab GetNaviTab() {
        return CommonScene.NaviTab.Town;
    }

    public override void OnGlobalNaviBack() {
        Singleton<SceneManager>.Instance.BackScene();
    }

    #endregion
}
