/*
 * Runs the avatar equipment screen, which switches between an info view of the five equipped slots
 * and a list view of the owned items for one slot. Tapping a slot column opens its list. Tapping a
 * row selects it, previews it on the avatar and shows the equip or remove menu. Equip, remove and
 * set changes go through the locker service, reload _equippedData on success, and then show a
 * result dialog. The equip, remove and set-change result dialogs all close back to the info view,
 * which resets the sort and clears the selection. StartScene must load _equippedData before
 * InfoView reads it.
 */
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Beltelio.Scene;
using Beltelio.Util;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;
using ItemType = Obtero.Models.Data.ItemBase.ItemType;
using static Obtero.Const;

public class AvatarEquipScene : EquipSceneBase
{
	[SerializeField]
	private EquipAnimation _avatarEquipAnimation;
	[SerializeField]
	private GameObject _infoGroups;
	[SerializeField]
	private EquipItemColumn _capColumn;
	[SerializeField]
	private EquipItemColumn _faceColumn;
	[SerializeField]
	private EquipItemColumn _beltColumn;
	[SerializeField]
	private EquipItemColumn _uniformColumn;
	[SerializeField]
	private EquipItemColumn _emblemColumn;
	[SerializeField]
	private ListContainer _itemListContainer;
	[SerializeField]
	private UILabel _noItemNoticeLabel;
	[SerializeField]
	private SortMenuButton _sortMenuButton;
	[SerializeField]
	private GameObject _footerRoot;

	/// <summary>
	/// Info shows the slot columns and List shows the item list for _targetItemType; the header,
	/// navi type and back button all branch on this value.
	/// </summary>
	private ViewType _viewType;
	private UIScrollView _listScrollView;
	/// <summary>
	/// The selected row and its data are set together in OnTapEquippedItemListItem and cleared
	/// together in HideMenu. The equip, remove and detail handlers read them and expect a row to be
	/// selected.
	/// </summary>
	private EquippedItemIconListItem _selectedListItem;
	private UserItemLargeData _selectedUserItem;
	/// <summary>
	/// A snapshot of what is worn in each slot. It is reloaded after every successful equip, remove
	/// or set change, so the next request is built from current values.
	/// </summary>
	private UserEquippedAvaterItemsData _equippedData;
	private ItemType _targetItemType;
	private SortUtil.SortInfo _currentSort;
	/// <summary>
	/// Name ascending is passed as the second sort argument in SetList, alongside whatever
	/// _currentSort holds.
	/// </summary>
	private readonly SortUtil.SortInfo _baseSort = new SortUtil.SortInfo(Obtero.Const.SortType.Name, Obtero.Const.SortOrder.Ascending);
	private readonly SortUtil.SortInfo _defaultSort = new SortUtil.SortInfo(Obtero.Const.SortType.GetDate, Obtero.Const.SortOrder.Descending);

	/// <summary>
	/// These are the only choices handed to the sort menu. The order of the array is the order in
	/// which they are passed to the menu.
	/// </summary>
	private Obtero.Const.SortType[] _sortTypes = {
		Obtero.Const.SortType.GetDate,
		Obtero.Const.SortType.Name,
		Obtero.Const.SortType.Amount,
	};

	public override BgmId bgmId { get { return BgmId.Common; } }

	private UserAvatarItemEquipmentSetData _currentEquipmentSet;

	/// <summary>
	/// Only the info view gets a navi with a back entry; the list view relies on its own back
	/// handling through OnTapBack.
	/// </summary>
	protected override CommonScene.NaviType GetNaviType()
	{
		switch (_viewType)
		{
			case ViewType.Info: return CommonScene.NaviType.NaviWithBack;
			default: return CommonScene.NaviType.Empty;
		}
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.MyPage;
	}

	protected override SceneRoot.FooterParam GetFooterParam()
	{
		return new SceneRoot.FooterParam(CommonScene.FooterType.Empty);
	}

	private enum ViewType
	{
		Info,
		List,
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// The scene file gave the item list its row prefab and wired each slot column's tap and long tap, the sort button and the back button.
		_itemListContainer.SetListItemPrefab(Resources.Load<EquippedItemIconListItem>("EquippedItemIconListItem"));
		// Flat triples of column, tap handler name and long-tap handler name. Five slots give 15
		// entries.
		object[] taps = { _capColumn, "OnTapCap", "OnLongTapCap", _faceColumn, "OnTapFace", "OnLongTapFace", _beltColumn, "OnTapBelt", "OnLongTapBelt",
			_uniformColumn, "OnTapUniform", "OnLongTapUniform", _emblemColumn, "OnTapEmblem", "OnLongTapEmblem" };
		// Each step takes one triple. For example, i = 0 gives the cap column, "OnTapCap" and
		// "OnLongTapCap", and adds a tap message and a press message to the column, both aimed at
		// this scene's object.
		for (int i = 0; i < taps.Length; i += 3)
		{
			UIButtonMessage m = ((Component)taps[i]).gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = (string)taps[i + 1];
			UIPressButtonMessage p = ((Component)taps[i]).gameObject.AddComponent<UIPressButtonMessage>(); p.target = gameObject; p.functionName = (string)taps[i + 2];
		}
		WireTaps(new GameObject[] { _sortMenuButton.gameObject }, new string[] { "OnTapSort" });
		WireTaps("OnTapBack");
	}

	public override void Init()
	{
		base.Init();

		// The scroll view is cached here because ListView and SetList enable and reset it without
		// fetching it again.
		_listScrollView = _itemListContainer.GetScrollView();
		_avatarEquipAnimation.SetUp();
		// Loads the active equipment set so its name appears in the set label before the scene
		// starts.
		SetCurrentEquipmentSetData();
	}

	public override void StartScene()
	{
		// The equipped data has to be loaded before InfoView, because ShowEquippedAvatarItemInfo
		// dereferences _equippedData.
		SetEquippedAvaterItemData();
		_avatarEquipAnimation.PlayLoopAnimation(EquipAnimation.AnimationType.Stand);
		InfoView();
		base.StartScene();
	}

	public override void Format()
	{
		base.Format();
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	public override string GetHeader()
	{
		if (_viewType == ViewType.Info)
		{
			return Localization.instance.Get("header_locker_avatar_equip");
		}
		else
		{
			// The list header key is the base key plus the snake-case form of the slot type name,
			// so each slot can have its own title.
			return Localization.instance.Get("header_locker_avatar_equip_" + StringUtil.CamelToSnake(_targetItemType.ToString()));
		}
	}

	/// <summary>
	/// Shows the slot columns, hides the list, notice and footer, then rebuilds the header, navi
	/// and footer for the Info state. HideMenu at the end drops any row selection left from the
	/// list view.
	/// </summary>
	private void InfoView()
	{
		_viewType = ViewType.Info;

		ShowEquippedAvatarItemInfo();

		_infoGroups.gameObject.SetActive(true);
		_itemListContainer.gameObject.SetActive(false);
		_noItemNoticeLabel.gameObject.SetActive(false);
		_footerRoot.gameObject.SetActive(false);
		// The default is cloned because OnSelectSort calls Set on _currentSort; without the copy,
		// that call would overwrite _defaultSort itself.
		_currentSort = _defaultSort.Clone(); // 旧仕様:表示時に sort 情報を引き継がず「新しい順」を強制ソートさせている
		ShowSortButtonLabelSprite();

		ChangeHeader(false);
		SetupGlobalNavi();
		SetupFooter();

		HideMenu();
	}

	/// <summary>
	/// Returns to the list for the slot last shown without rebuilding it, since isSetList is false.
	/// </summary>
	private void ListView()
	{
		ListView(_targetItemType, false);
	}

	/// <summary>
	/// When isSetList is false, the list container keeps the rows it already holds. _targetItemType
	/// is stored first so that GetHeader and later sorts use the new slot.
	/// </summary>
	private void ListView(ItemType type, bool isSetList = true)
	{
		_viewType = ViewType.List;
		_targetItemType = type;

		_infoGroups.gameObject.SetActive(false);
		_itemListContainer.gameObject.SetActive(true);
		_noItemNoticeLabel.gameObject.SetActive(true);
		_footerRoot.gameObject.SetActive(true);

		if (isSetList)
		{
			SetList(type);
		}

		_listScrollView.enabled = true;

		ChangeHeader(false);
		SetupGlobalNavi();
		SetupFooter();
	}

	/// <summary>
	/// Closing the success window returns to the info view, so the updated slot columns are shown.
	/// </summary>
	private void PopupEquipResultWindow(UserItemLargeData targetData)
	{
		var param = new ItemDialogWindow.WindowParams(targetData)
		{
			windowTitle = Localization.instance.Get("locker_avatar_equip_success_title"),
			message = string.Format(Localization.instance.Get("locker_avatar_equip_success_message"), targetData.item.name),
		};
		param.closeButtonParams.onClicked = () => InfoView();

		SceneManager.Instance.AddScene<ItemDialogWindow>(null, param);
	}

	/// <summary>
	/// Used for long taps on slot columns and for equipped items that can't be removed. There is no
	/// action button, only a close that plays the cancel sound.
	/// </summary>
	private void PopCloseDetailWindow(UserItemLargeData targetData)
	{
		var param = new ItemDialogWindow.WindowParams(targetData)
		{
			actionButtonParams = null,
		};
		param.closeButtonParams.playSound = (int)SeId.Cancel;

		SceneManager.Instance.AddScene<ItemDialogWindow>(null, param);
	}

	/// <summary>
	/// The action button sends the equip request for this item. The close button plays the cancel
	/// sound.
	/// </summary>
	private void PopEquipDetailWindow(UserItemLargeData targetData)
	{
		var param = new ItemDialogWindow.WindowParams(targetData)
		{
			actionButtonParams = new Button.ButtonParams(
				"btn_txt_equip",
				() => AvatarItemEquip(targetData),
				SeId.Button),
		};
		param.closeButtonParams.playSound = (int)SeId.Cancel;

		SceneManager.Instance.AddScene<ItemDialogWindow>(null, param);
	}

	/// <summary>
	/// The action button removes whatever is worn in this item's slot, looked up by type rather
	/// than by item.
	/// </summary>
	private void PopRemoveDetailWindow(UserItemLargeData targetData)
	{
		var master = targetData.item;  // windows のクロージャにメモリ参照させない

		var param = new ItemDialogWindow.WindowParams(targetData)
		{
			actionButtonParams = new Button.ButtonParams(
				"btn_txt_reject",
				() => RemoveAvaterItem(master.type),
				SeId.Button),
		};
		param.closeButtonParams.playSound = (int)SeId.Cancel;

		SceneManager.Instance.AddScene<ItemDialogWindow>(null, param);
	}

	private void PopupEquipResetResultDialogWindow()
	{
		DialogWindow.Open(
			Localization.instance.Get("locker_avatar_equip_reset_success_title"),
			Localization.instance.Get("locker_avatar_equip_reset_success_message"),
			new Button.ButtonParams(Button.CommonButtonSpriteName.Ok),
			null,
			() => InfoView());
	}

	/// <summary>
	/// The message is formatted with the slot's category name, and OK returns to the info view.
	/// </summary>
	private void PopupRemoveResultDialogWindow(ItemType type)
	{
		var itemTypeName = ItemCategoryExt.GetItemTypeNameForAvatarItemCategory(type);
		DialogWindow.Open(
			Localization.instance.Get("locker_avatar_remove_success_title"),
			string.Format(Localization.instance.Get("locker_avatar_remove_success_message"), itemTypeName),
			new Button.ButtonParams(Button.CommonButtonSpriteName.Ok),
			null,
			() => InfoView());
	}

	/// <summary>
	/// Rebuilds the rows for one slot from all owned items of that type, sorted by the current
	/// sort.
	/// </summary>
	private void SetList(ItemType type)
	{
		var userItems = MyUserData.Instance.userItems.FindAll(m => m.masterData.type == type);
		SortUtil.ExecuteSort(userItems, _currentSort, _baseSort);

		var itemParams = new List<ListItemParam>();
		// A "remove" row is put first only for slot types that allow removal and that currently
		// hold an item with user data. Its tap delivers the type to OnTapRemoveItemListItem, and
		// it has no long-tap handler.
		if (type.CanRemoveAvatarItem())
		{
			var equippedItem = _equippedData.GetEquip(type);
			if (equippedItem != null && equippedItem.userItemData != null)
			{
				itemParams.Add(new EquippedItemIconListItemParam(ItemData.Category.AvatarItem, type, OnTapRemoveItemListItem, null));
			}
		}
		foreach (var item in userItems)
		{
			itemParams.Add(new EquippedItemIconListItemParam(item, OnTapEquippedItemListItem, OnLongTapEquippedItemListItem));
		}

		// The notice text is always set, but the label was made visible in ListView; this line
		// only fills in the slot name.
		_noItemNoticeLabel.text = string.Format(Localization.instance.Get("avatar_equip_no_item_format"), type.GetItemTypeName());
		_itemListContainer.Set<EquippedItemIconListItem>(itemParams);
		// Scrolls back to the top before the rows slide in from the left, so a re-sort doesn't
		// keep the old scroll offset.
		_listScrollView.ResetPosition();
		_itemListContainer.StartSlide(SlideObject.SlideDirection.Left, 16);
	}

	private void ShowEquippedAvatarItemInfo()
	{
		var playerData = MyUserData.Instance.mainPlayer;

		// Each column gets null when its slot is empty, and the player's id, fielding position and
		// stamina otherwise.
		_capColumn.Setup(playerData.userId, _equippedData.cap == null ? null : _equippedData.cap.userItemData, playerData.fieldingPositionType, playerData.stamina);
		_faceColumn.Setup(playerData.userId, _equippedData.face == null ? null : _equippedData.face.userItemData, playerData.fieldingPositionType, playerData.stamina);
		_beltColumn.Setup(playerData.userId, _equippedData.belt == null ? null : _equippedData.belt.userItemData, playerData.fieldingPositionType, playerData.stamina);
		_uniformColumn.Setup(playerData.userId, _equippedData.uniform == null ? null : _equippedData.uniform.userItemData, playerData.fieldingPositionType, playerData.stamina);
		_emblemColumn.Setup(playerData.userId, _equippedData.emblem == null ? null : _equippedData.emblem.userItemData, playerData.fieldingPositionType, playerData.stamina);
	}

	private delegate void OnCompletePlayEquipAnimation();
	/// <summary>
	/// A clear shield is shown for the length of the sequence. The equip sound and animation start
	/// 0.2 s after the call.
	/// </summary>
	private IEnumerator CoPlayEquipAnimation(OnCompletePlayEquipAnimation onComplete)
	{
		ShieldManager.Instance.DisplayClearShield();
		_avatarEquipAnimation.ClearSwitchEquippedItemData();

		yield return new WaitForSeconds(0.2f);
		SoundManager.Instance.PlaySE(SeId.Equip);
		_avatarEquipAnimation.PlayEquipAnimation(EquipAnimation.AnimationType.None);

		// onComplete runs as soon as the equip animation has been started, not when it ends, and
		// the shield is hidden right after.
		onComplete();

		ShieldManager.Instance.HideClearShield();

	}

	private void ShowSortButtonLabelSprite()
	{
		_sortMenuButton.SetSprite(_currentSort);
	}

	private void SetEquippedAvaterItemData()
	{
		_equippedData = MyUserData.Instance.GetMyEquippedAvaterItemsData();
	}

	/// <summary>
	/// Opens the detail window that matches the item's equipped and removable state. Anything that
	/// isn't UserItemLargeData is logged and ignored.
	/// </summary>
	private void OnLongTapEquippedItemListItem(object obj)
	{
		var userItemData = obj as UserItemLargeData;
		if (userItemData == null)
		{
			Debug.LogError("Argument is Invalid.");
			return;
		}
		PopDetailWindow(userItemData);
	}

	/// <summary>
	/// Linear scan comparing references. It returns null when no row shows this exact data object.
	/// </summary>
	private EquippedItemIconListItem GetListItem(UserItemLargeData itemData)
	{
		foreach (EquippedItemIconListItem item in _itemListContainer.items)
		{
			if (item.userItemData == itemData)
			{
				return item;
			}
		}
		return null;
	}

	private void OnTapEquippedItemListItem(object obj)
	{
		var userItemData = obj as UserItemLargeData;
		if (userItemData == null)
		{
			Debug.LogError("Argument is Invalid.");
			return;
		}

		// The data is stored even when no row matches, so the detail handler always uses the item
		// tapped last.
		_selectedUserItem = userItemData;

		var selectedItem = GetListItem(userItemData);

		// Tapping the row that is already selected changes nothing. Otherwise the frame moves to
		// the new row.
		if (selectedItem != null && _selectedListItem != selectedItem)
		{
			if (_selectedListItem != null)
			{
				_selectedListItem.HideLockedFrame();
			}
			_selectedListItem = selectedItem;
			_selectedListItem.ShowLockedFrame();

			var isEquip = !userItemData.isEquipped;

			// An unequipped item gets the equip option. An equipped item gets remove, and that
			// option is active only if it can be removed.
			ShowMenu(isEquip, isEquip || _selectedListItem.userItemData.isCanRemoveAvatarItem);

			_avatarEquipAnimation.SetUp(_selectedListItem.userItemData.item);
		}
	}

	/// <summary>
	/// The ListView call leaves the list rows as they are. The cast relies on the remove row
	/// delivering its ItemType as the tap argument.
	/// </summary>
	private void OnTapRemoveItemListItem(object obj)
	{
		ListView();
		var type = (ItemType)obj;
		RemoveAvaterItem(type);
	}

	/// <summary>
	/// Sends the full five-slot outfit on every call. param replaces only the slot named by type,
	/// and a null param puts that slot's base item back, which is how removal works.
	/// </summary>
	private void AvatarItemEquip(ItemType type, int? param, LockerServiceGenerated.OnSuccessAvatarItemEquip onSuccess)
	{
		// Empty slots fall back to the base item id for that slot, so each slot always has an id
		// to send.
		int? capItemId = _equippedData.cap == null ? EquippedItemData.DICT_BASE_AVATAR_ITEM_ID[ItemType.Cap] : _equippedData.cap.masterData.id;
		int? faceItemId = _equippedData.face == null ? EquippedItemData.DICT_BASE_AVATAR_ITEM_ID[ItemType.Face] : _equippedData.face.masterData.id;
		int? beltItemId = _equippedData.belt == null ? EquippedItemData.DICT_BASE_AVATAR_ITEM_ID[ItemType.Belt] : _equippedData.belt.masterData.id;
		int? uniformItemId = _equippedData.uniform == null ? EquippedItemData.DICT_BASE_AVATAR_ITEM_ID[ItemType.Uniform] : _equippedData.uniform.masterData.id;
		int? emblemItemId = _equippedData.emblem == null ? EquippedItemData.DICT_BASE_AVATAR_ITEM_ID[ItemType.Emblem] : _equippedData.emblem.masterData.id;

		// Example: removing the belt with param = null sets beltItemId to the base belt id, while
		// the other four keep their current ids.
		switch (type)
		{
			case ItemType.Cap: capItemId = param ?? EquippedItemData.DICT_BASE_AVATAR_ITEM_ID[ItemType.Cap]; break;
			case ItemType.Face: faceItemId = param ?? EquippedItemData.DICT_BASE_AVATAR_ITEM_ID[ItemType.Face]; break;
			case ItemType.Belt: beltItemId = param ?? EquippedItemData.DICT_BASE_AVATAR_ITEM_ID[ItemType.Belt]; break;
			case ItemType.Uniform: uniformItemId = param ?? EquippedItemData.DICT_BASE_AVATAR_ITEM_ID[ItemType.Uniform]; break;
			case ItemType.Emblem: emblemItemId = param ?? EquippedItemData.DICT_BASE_AVATAR_ITEM_ID[ItemType.Emblem]; break;
			default: break;
		}
		// The service takes the ids in the order face, cap, belt, uniform, emblem. Failures go to
		// the shared error handler, and onSuccess is not called.
		LockerServiceGenerated.New().AvatarItemEquip(faceItemId, capItemId, beltItemId, uniformItemId, emblemItemId, (list) =>
		{
			// 成功時は装備データを全て取得し直す.
			SetEquippedAvaterItemData();

			onSuccess(list);
		}, SystemMessageManager.Instance.HandleError);
	}

	private void AvatarItemEquip(UserItemLargeData targetItemData)
	{
		var targetItem = targetItemData.item;

		AvatarItemEquip(targetItem.type, targetItem.id, (userItemList) =>
		{
			if (targetItemData == null)
			{
				InfoView();
			}
			else
			{
				StartCoroutine(CoPlayEquipAnimation(() => PopupEquipResultWindow(targetItemData)));
			}
		});
	}

	/// <summary>
	/// A null param makes the slot revert to its base item. On success the preview is cleared and
	/// the remove result dialog is shown.
	/// </summary>
	private void RemoveAvaterItem(ItemType type)
	{
		AvatarItemEquip(type, null, (userItemList) =>
		{
			SoundManager.Instance.PlaySE(SeId.Equip);
			_avatarEquipAnimation.ClearEquippedItemData();
			PopupRemoveResultDialogWindow(type);
		});
	}

	//-------------------------------------------------------------------------
	// content 操作まわり

	protected override void HideMenu()
	{
		base.HideMenu();

		// The frame and preview are cleared only when a row is selected. Both selection fields are
		// reset in every case.
		if (_selectedListItem != null)
		{
			_selectedListItem.HideLockedFrame();
			_avatarEquipAnimation.ClearEquippedItemData();
		}
		_selectedListItem = null;
		_selectedUserItem = null;
	}

	/// <summary>
	/// Expects a selected row; the menu that calls this is only shown after
	/// OnTapEquippedItemListItem sets one.
	/// </summary>
	protected override void OnTapEquip()
	{
		base.OnTapEquip();
		_selectedListItem.HideLockedFrame();

		AvatarItemEquip(_selectedUserItem);
	}

	protected override void OnTapRemove()
	{
		var userItem = _selectedListItem.userItemData;
		// Non-removable items return before base.OnTapRemove, so the tap does nothing at all.
		if (!userItem.isCanRemoveAvatarItem)
		{
			return;
		}

		base.OnTapRemove();
		_selectedListItem.HideLockedFrame();

		RemoveAvaterItem(userItem.item.type);
	}

	protected override void OnTapDetail()
	{
		base.OnTapDetail();
		PopDetailWindow(_selectedUserItem);
	}

	/// <summary>
	/// Equipped and non-removable gives the close-only window, equipped and removable gives the
	/// remove window, and unequipped gives the equip window.
	/// </summary>
	private void PopDetailWindow(UserItemLargeData itemData)
	{
		// この list には EquipCap, SellCap が無い前提とする.
		if (itemData.isEquipped)
		{
			if (!itemData.isCanRemoveAvatarItem)
			{
				PopCloseDetailWindow(itemData);
			}
			else
			{
				PopRemoveDetailWindow(itemData);
			}
		}
		else
		{
			PopEquipDetailWindow(itemData);
		}
	}

	//-------------------------------------------------------------------------
	// content の操作

	/// <summary>
	/// 帽子タップ.
	/// </summary>
	private void OnTapCap()
	{
		ListView(ItemType.Cap);
	}

	/// <summary>
	/// Each slot's long tap opens the close-only detail window for the worn item, even if it can be
	/// removed. An empty slot does nothing.
	/// </summary>
	private void OnLongTapCap()
	{
		if (_equippedData.cap != null)
		{
			PopCloseDetailWindow(_equippedData.cap.userItemData);
		}
	}

	/// <summary>
	/// フェイスタップ.
	/// </summary>
	private void OnTapFace()
	{
		ListView(ItemType.Face);
	}

	private void OnLongTapFace()
	{
		if (_equippedData.face != null)
		{
			PopCloseDetailWindow(_equippedData.face.userItemData);
		}
	}

	/// <summary>
	/// ベルトタップ.
	/// </summary>
	private void OnTapBelt()
	{
		ListView(ItemType.Belt);
	}

	private void OnLongTapBelt()
	{
		if (_equippedData.belt != null)
		{
			PopCloseDetailWindow(_equippedData.belt.userItemData);
		}
	}

	/// <summary>
	/// ユニフォームタップ.
	/// </summary>
	private void OnTapUniform()
	{
		ListView(ItemType.Uniform);
	}

	private void OnLongTapUniform()
	{
		if (_equippedData.uniform != null)
		{
			PopCloseDetailWindow(_equippedData.uniform.userItemData);
		}
	}

	/// <summary>
	/// エンブレムタップ.
	/// </summary>
	private void OnTapEmblem()
	{
		ListView(ItemType.Emblem);
	}

	private void OnLongTapEmblem()
	{
		if (_equippedData.emblem != null)
		{
			PopCloseDetailWindow(_equippedData.emblem.userItemData);
		}
	}

	//-------------------------------------------------------------------------
	// sort 操作

	/// <summary>
	/// ソートメニューをタップ.
	/// </summary>
	private void OnTapSort()
	{
		// The sort menu reports the chosen sort through OnSelectSort.
		SceneManager.Instance.AddScene<SortMenuWindow>(null, new SortMenuWindow.Param(_sortTypes, OnSelectSort, SpriteNameUtil.ColorType.Default));
	}

	private void OnSelectSort(SortUtil.SortInfo sortInfo)
	{
		// The selection is cleared first because SetList replaces the rows, which would leave the
		// old selected row stale.
		HideMenu();

		_currentSort.Set(sortInfo);
		ShowSortButtonLabelSprite();
		SetList(_targetItemType);
	}

	//-------------------------------------------------------------------------
	// back operation

	private void OnTapBack()
	{
		// In the list view, back returns to the info view. Only the info view leaves the scene.
		switch (_viewType)
		{
			case ViewType.Info: SceneManager.Instance.BackScene(); break;
			case ViewType.List: InfoView(); break;
			default: break;
		}
	}

	public override void OnAndroidBackButton()
	{
		OnTapBack();
	}

	/// <summary>
	/// The global navi back always leaves the scene, whichever view is showing.
	/// </summary>
	public override void OnGlobalNaviBack()
	{
		SceneManager.Instance.BackScene();
	}

	/// <summary>
	/// Reloads the active set and shows its name. It runs at Init and after a set change is
	/// confirmed.
	/// </summary>
	private void SetCurrentEquipmentSetData()
	{
		_currentEquipmentSet = MyUserData.Instance.GetCurrentAvatarItemEquipmentSet();
		UpdateSetName(_currentEquipmentSet.name);
	}

	protected override void OnTapChangeSet()
	{
		EquipmentSetChangeDialogWindow.Open(MyUserData.Instance.userAvatarItemEquipmentSetList, OnChangeSet);
	}

	private void OnChangeSet(UserEquipmentSetEntity equipmentSet)
	{
		// Equips the chosen set by its number. On success the equipped data is reloaded before the
		// equip animation so that the columns are correct.
		LockerServiceGenerated.New().AvatarItemEquipmentSetEquip(equipmentSet.setNumber,
					() =>
					{
						SetEquippedAvaterItemData();

						StartCoroutine(CoPlayEquipAnimation(() =>
						{
							var message = string.Format(Localization.instance.Get("locker_equip_equipment_set_success_message"), equipmentSet.name);
							DialogWindow.Open(Localization.instance.Get("locker_equip_equipment_set_success_title"),
											  message,
											  new Button.ButtonParams(Button.CommonButtonSpriteName.Ok),
											  null,
											  () =>
											  {
												  // The current set is read again only when the dialog
												  // is closed, which also updates the set label before
												  // returning to the info view.
												  SetCurrentEquipmentSetData();
												  InfoView();
											  });
						}));
					},
					SystemMessageManager.Instance.HandleError);
	}

	protected override void OnTapRenameSet()
	{
		PopupSetNameInputDialogWindow(_currentEquipmentSet.name);
	}

	protected override void OnInputSetName(string setName)
	{
		// Renames the active set by its number; failures go to the shared error handler.
		LockerServiceGenerated.New().AvatarItemEquipmentSetChangeName(_currentEquipmentSet.setNumber, setName,
					() =>
					{
						PopupUpdateSetNameResultDialogWindow(_currentEquipmentSet.name);
					},
					SystemMessageManager.Instance.HandleError);
	}
}
