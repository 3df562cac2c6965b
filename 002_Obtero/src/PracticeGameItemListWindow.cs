/*
 * Presents game items in three tabs for bats, gloves and spikes so one can be chosen in practice.
 * Show splits the items by type into the scene param. InitWithParam restores the last saved tab,
 * falling back to the first non-empty one, and sets up the sort footer. SetList sorts the tab's
 * items with that type's setting, moves maxed items to the end and fills the looped list in a
 * coroutine. Tapping an item opens an equip dialog whose decide button calls onPrepair, closes the
 * window and then calls onConfirm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using static Obtero.Const;

public class PracticeGameItemListWindow : WindowSceneRoot
{
	[SerializeField]
	private TalkCharacter _talkCharacter;
	[SerializeField]
	private Fukidashi _talkFukidashi;
	[SerializeField]
	private TabController _tabControler;
	[SerializeField]
	private UIScrollView _scrollView;
	[SerializeField]
	private LoopListContainer _itemsList;
	[SerializeField]
	private GameItemListSettingFooter _sortFooter;
	[SerializeField]
	private UILabel _noItemLabel;
	[SerializeField]
	private UIAtlas _labelAtlas;

	private const int maxItems = 5;
	/// <summary>
	/// Scrolling is enabled only when the count exceeds itemsInScreen + 1, i.e. at 7 or more items.
	/// </summary>
	private const int itemsInScreen = 5;
	/// <summary>
	/// Row count passed to StartSlide when the list slides in.
	/// </summary>
	private const int numSlideItem = 12;
	private int _currentTabIndex = 0;

	/// <summary>
	/// userGameItems holds one list per tab index, in the order TabIndexToItemType defines.
	/// selectedGameItem is cleared on init and set on each item tap.
	/// </summary>
	public class SceneParam
	{
		public PracticeGameItemListWindow window = null;
		public List<UserGameItemLargeData>[] userGameItems = null;
		public OnPrepair onPrepair = null;
		public OnConfirm onConfirm = null;
		public UserGameItemLargeData selectedGameItem = null;
	}
	private SceneParam _sceneParam = null;

	delegate void OnComplete();
	private OnComplete _onSetListComplete = null;
	public delegate void OnConfirm(UserGameItemLargeData userGameItem);
	public delegate void OnPrepair(UserGameItemLargeData userGameItem, Transform gameItemObj);

	/// <summary>
	/// The list's own item-state update modes, saved in Awake. CoSetSlideList switches them to None
	/// while rebuilding, and OnPopupCompleted puts them back.
	/// </summary>
	private ListContainerBase.UpdateItemStateOn _originCheckActiveItemState;
	private ListContainerBase.UpdateItemStateOn _originApplyActiveItemState;

	/// <summary>
	/// Each assignment writes the index to PlayerPrefs, so the next opening starts on this tab.
	/// </summary>
	public int currentTabIndex
	{
		get { return _currentTabIndex; }
		set
		{
			_currentTabIndex = value;
			PlayerPrefs.SetInt("garvatro_practice_game_item_list_tab_index", currentTabIndex);
		}
	}

	private ItemBase.ItemType _currentTabType
	{
		get { return TabIndexToItemType(currentTabIndex); }
	}

	protected override bool isUseWindowShield { get { return false; } }

	/// <summary>
	/// Sort and filter setting per item type, loaded for the player's fielding position. Lookups
	/// use the current tab's type, so every tab type must have an entry.
	/// </summary>
	Dictionary<ItemBase.ItemType, GameItemListSettingInfo> _currentGameItemSorts = new Dictionary<ItemBase.ItemType, GameItemListSettingInfo>();

	/// <summary>
	/// userGameItems must be non-null. FindAll splits it into three tab lists, and an item whose
	/// type maps to no tab appears in none.
	/// </summary>
	public static void Show(List<UserGameItemLargeData> userGameItems, OnPrepair onPrepair, OnConfirm onConfirm)
	{
		var param = new SceneParam();
		param.onConfirm = onConfirm;
		param.onPrepair = onPrepair;
		param.userGameItems = new List<UserGameItemLargeData>[3];

		for (var i = 0; i < 3; i++)
		{
			var itemType = TabIndexToItemType(i);
			param.userGameItems[i] = userGameItems.FindAll((UserGameItemLargeData item) =>
				{
					return item.gameItem.type == itemType;
				});
		}
		Singleton<SceneManager>.Instance.AddScene<PracticeGameItemListWindow>(null, param);
	}


	public override void Awake()
	{
		base.Awake();

		var fieldingPositionType = PracticeService.New().GetState().player.fieldingPositionType;
		_currentGameItemSorts = GameItemListSettingInfo.LoadSettingDict(_sortSaveKey, fieldingPositionType);

		_originCheckActiveItemState = _itemsList.checkActiveItem;
		_originApplyActiveItemState = _itemsList.applyActiveItemState;
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);

		_sceneParam = (SceneParam)sceneParam;
		if (_sceneParam == null)
		{
			return;
		}

		// シーンパラメーターのリセット
		_sceneParam.selectedGameItem = null;

		// 開始時、前回選択していたタブを選択するように
		// ただし、そのタブにアイテムがない時、アイテムのある最初のタブを選択する
		var savedTabIndex = PlayerPrefs.GetInt("garvatro_practice_game_item_list_tab_index");
		var userItems = _sceneParam.userGameItems;
		// A stored index outside 0..2 falls back to tab 0. PlayerPrefs.GetInt also returns 0 when
		// the key is missing.
		if (savedTabIndex < 0 || savedTabIndex >= 3)
		{
			savedTabIndex = 0;
		}

		// Example: saved tab 1 (gloves) is empty and tab 2 has items, so tab 2 is chosen. If every
		// tab is empty, the saved index is kept.
		if (userItems[savedTabIndex] == null || userItems[savedTabIndex].Count == 0)
		{
			for (var i = 0; i < 3; i++)
			{
				if (userItems[i] != null && userItems[i].Count > 0)
				{
					savedTabIndex = i;
					break;
				}
			}
		}

		currentTabIndex = savedTabIndex;
		_tabControler.ChangeTabView(currentTabIndex, true);

		_talkCharacter.gameObject.SetActive(false);


		// 現在選択中のソート条件
		_sortFooter.SetUp(_currentGameItemSorts[_currentTabType]
			, SpriteNameUtil.ColorType.Default
			, null
			, OnSelectSort
			, GetUserGameItems
			, true
		);
	}
	
	/// <summary>
	/// The first list is filled without the slide, and base initialization waits until the list
	/// coroutine calls back.
	/// </summary>
	public override void InitAsync(Action onComplete)
	{
		SlideObject.slideDirection = SlideObject.SlideDirection.Left;
		SetList(currentTabIndex, false, () =>
			{
				base.InitAsync(onComplete); // Init complete
			});
	}

	/// <summary>
	/// Starts the talk message and restores the list's item-state modes once the popup has
	/// finished.
	/// </summary>
	protected override void OnPopupCompleted()
	{
		PlayMessage();

		_itemsList.checkActiveItem = _originCheckActiveItemState;
		_itemsList.applyActiveItemState = _originApplyActiveItemState;
	}

	/// <summary>
	/// After the character appears, the localized message plays in the bubble and the character
	/// speaks for the returned message time.
	/// </summary>
	private void PlayMessage()
	{
		_talkCharacter.gameObject.SetActive(true);
		_talkCharacter.Show(107, CharacterExpression.Joy, false, () =>
			{
				var message = Localization.instance.Get("practice_select_item_for_exp_up_message");
				_talkFukidashi.gameObject.SetActive(true);
				var messageTime = _talkFukidashi.Play(message, string.Empty, 0.02f, false, Fukidashi.FukidashiColor.Brown);
				_talkCharacter.characterShowing.Speak(messageTime);
			});
	}

	/// <summary>
	/// A lower index slides right, an equal or higher one slides left. The direction is computed
	/// before currentTabIndex changes, because it compares against the old value.
	/// </summary>
	private void OnSelectTab(int index)
	{
		SlideObject.slideDirection = index < currentTabIndex ? SlideObject.SlideDirection.Right : SlideObject.SlideDirection.Left;
		currentTabIndex = index;

		_sortFooter.UpdateSettingInfo(_currentGameItemSorts[_currentTabType]);

		SetList(index);
	}

	/// <summary>
	/// Stores and saves the chosen setting for the current item type, then rebuilds the list.
	/// </summary>
	void OnSelectSort(GameItemListSettingInfo sortInfo)
	{
		_currentGameItemSorts[_currentTabType] = sortInfo;

		GameItemListSettingInfo.SaveSetting(_currentTabType, _currentGameItemSorts[_currentTabType], _sortSaveKey);

		SetList(currentTabIndex);
	}

	List<UserGameItemLargeData> GetUserGameItems()
	{
		var userItems = _sceneParam.userGameItems;
		var itemList = userItems[currentTabIndex];

		return itemList;
	}

	/// <summary>
	/// onComplete is kept in a field and called once by CoSetSlideList. A later SetList before that
	/// point replaces it.
	/// </summary>
	void SetList(int tabIndex, bool isSlide = true, OnComplete onComplete = null)
	{
		_onSetListComplete = onComplete;

		if (_sceneParam != null)
		{
			var itemList = GetUserGameItems();

			var sorter = _currentGameItemSorts[_currentTabType];
			var result = sorter.GetList(itemList);

			// 経験値を最大まで積んでいるなら、リストの最後のほうへ
			var maxedExpItems = result.FindAll((UserGameItemLargeData m) => { return m.isMaxExperiencePoint; });
			result.RemoveAll((UserGameItemLargeData m) => { return m.isMaxExperiencePoint; });
			result.AddRange(maxedExpItems);

			// The label text depends on the cause: items exist but the filter hides them all, or
			// the tab holds none.
			if (result.Count == 0)
			{
				if (itemList.Count > 0 && sorter.IsFiltered())
				{
					_noItemLabel.text = Localization.instance.Get("filter_no_game_item");
				}
				else
				{
					// タブが変わるタイミングに空の表示があるなら、ラベルの切替
					_noItemLabel.text = Localization.instance.Get("practice_no_game_item");
				}
			}

			StartCoroutine(CoSetSlideList(result, isSlide));
		}
	}

	/// <summary>
	/// Clears the list and turns off item-state updates, then waits a frame before adding rows. It
	/// waits for the end of frame before sliding or repositioning, and again before calling and
	/// clearing the stored completion.
	/// </summary>
	IEnumerator CoSetSlideList(List<UserGameItemLargeData> userItems, bool isSlide)
	{
		_itemsList.Clear();
		_itemsList.checkActiveItem = ListContainerBase.UpdateItemStateOn.None;
		_itemsList.applyActiveItemState = ListContainerBase.UpdateItemStateOn.None;

		yield return null;

		var paramList = new List<ListItemParam>();
		foreach (var item in userItems)
		{
			var itemParam = new ListItemParam(new PracticeGameItemListItem.Param(item), OnItemSelect);
			paramList.Add(itemParam);
		}

		_itemsList.Set<PracticeGameItemListItem>(paramList);

		yield return new WaitForEndOfFrame();

		if (isSlide)
		{
			_itemsList.StartSlide(numSlideItem);
		}
		else
		{
			_itemsList.Reposition();
		}

		// 画面に収まる数ならリストを動かせないように
		_scrollView.enabled = userItems.Count > (itemsInScreen + 1);

		yield return new WaitForEndOfFrame();

		if (_onSetListComplete != null)
		{
			_onSetListComplete();
			_onSetListComplete = null;
		}
	}

	/// <summary>
	/// Maxed items get a dialog without a decide button. Other items get a decide button that uses
	/// the icon transform captured after the dialog is shown.
	/// </summary>
	void OnItemSelect(object obj)
	{
		Singleton<SoundManager>.Instance.PlaySE(SeId.Button);

		var state = PracticeService.New().GetState();

		// アイテム情報を選択したものに設定
		var param = obj as PracticeGameItemListItem.Param;
		var item = param.gameItemLargeData;
		_sceneParam.selectedGameItem = item;

		PlayerLargeData data = state.player;
		EquipItemDialogWindow.GameItemWindowParams windowParams = null;
		// 経験値満タンの場合、決定ボタンを消す
		windowParams = new EquipItemDialogWindow.GameItemWindowParams(
				data.fieldingPositionType,
				data.GetLeagueSyncAbility(),
				item,
				data,
				null,
				null,
				true,
				false);

		if (item.isMaxExperiencePoint)
		{
			Singleton<SceneManager>.Instance.AddScene<EquipItemDialogWindow>(null, windowParams);
		}
		else
		{
			// Holds null until the AddScene callback below runs and reads the dialog's icon
			// transform.
			Transform itemIconTransform = null;
			windowParams.actionButtonParams = new Button.ButtonParams("btn_white_txt_decide"
				, () =>
				{
					if (_sceneParam.onPrepair != null)
					{
						_sceneParam.onPrepair(_sceneParam.selectedGameItem, itemIconTransform);
					}
					Close();
					// onConfirm is invoked without a null check, so callers of Show must supply
					// it.
					_sceneParam.onConfirm(_sceneParam.selectedGameItem);
				}
				, SeId.Button
				, false
				, _labelAtlas
				, "btn_l_priority"
			);

			windowParams.closeButtonParams.labelAtlas = _labelAtlas;
			windowParams.closeButtonParams.spriteName = "btn_brown_txt_cancel2";

			// 表示待ち
			Singleton<SceneManager>.Instance.AddScene<EquipItemDialogWindow>(()=>
			{
				var window = Singleton<SceneManager>.Instance.GetActiveScene<EquipItemDialogWindow>();
				itemIconTransform = window.GetItemIconTransform();
			}, windowParams);
		}
	}

	/// <summary>
	/// Maps 1 to Glove, 2 to Spike, and any other index, including 0, to Bat.
	/// </summary>
	static ItemBase.ItemType TabIndexToItemType(int tabIndex)
	{
		var type = ItemBase.ItemType.Bat;
		switch (tabIndex)
		{
			case 1:
				{
					type = ItemBase.ItemType.Glove;
					break;
				}
			case 2:
				{
					type = ItemBase.ItemType.Spike;
					break;
				}
			default:
				{
					type = ItemBase.ItemType.Bat;
					break;
				}
		}

		return type;
	}

	/// <summary>
	/// Shared key for loading and saving the sort settings.
	/// </summary>
	static string _sortSaveKey = "practice";
}
