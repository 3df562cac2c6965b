/*
 * Runs the shop's sell list for items, cutie items, skill books, display-only items and unattached
 * extension units, and offers a bulk-sale mode for extensions only. The list-building overrides
 * fill _paramList with cell params, and each cell tap goes to OnSelectCell. Outside bulk mode, a
 * tap opens the single-sale window on the shared ShopSellProcess singleton; inside it, a tap
 * toggles the extension in _selectedExtensions and in the coin total. OnCompleteSell is registered
 * with that singleton in Init and removed in Format; after any sale it clears the selection and
 * rebuilds the list. Tab changes and the mode and stop buttons slide the mode button and the bulk
 * bar in and out through ChangeSellMode.
 */
using System.Collections.Generic;
using Beltelio;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;
using static Obtero.Const;
using Holoville.HOTween;

/// <summary>
/// アイテム・ユーザー装備売却画面。
/// </summary>
public class ShopSellOtherScene : ItemListSceneBase
{
	/// <summary>
	/// Upper limit on extensions in one bulk sale. Reaching it opens the bulk confirmation window
	/// on its own, and taps that would select more are ignored.
	/// </summary>
	private const int _multiSellMaxAmount = 20;

	[SerializeField]
	private GameObject _multiSellGroup;

	[SerializeField]
	private GameObject _sellModeChangeButton;

	[SerializeField]
	private NumberImage _sellItemCount;

	[SerializeField]
	private NumberImage _sellTotalCoin;

	/// <summary>
	/// Scale source only: Update copies this transform's scale onto every selected cell's icon, so
	/// all selected icons follow whatever animation drives this object.
	/// </summary>
	[SerializeField]
	private TweenScale _targetScale;

	[SerializeField]
	private UIWidget _zPadding;

	[SerializeField]
	private ItemAmountDisplay _itemAmount;

	/// <summary>
	/// Extensions picked for bulk sale, in tap order. OnTapMultiSellCancelButton relies on that
	/// order, because it drops the entry at the last allowed index.
	/// </summary>
	private List<UserExtensionLargeData> _selectedExtensions;
	private bool _isMultiSellMode;
	/// <summary>
	/// Running sum of the picked extensions' sale coins, kept in step with _selectedExtensions on
	/// every add and remove rather than recomputed.
	/// </summary>
	private int _selectedItemSellCoinTotal;

	/// <summary>
	/// Slot position for the mode button or the bulk bar when visible; the zero position hides it.
	/// ChangeSellMode tweens between the two.
	/// </summary>
	private readonly Vector3 _showMultiSellObjectPosition = new Vector3(0f, 230f, 0f);
	private readonly Vector3 _hideMultiSellObjectPosition = Vector3.zero;
	private readonly float _changeSellModeDuration = 0.4f;

	/// <summary>
	/// 売却画面を開く。
	/// </summary>
	public static void OpenOther(ListType listType = ListType.All)
	{
		OpenInternal(typeof(ShopSellOtherScene), GetOtherSceneParam(), listType);
	}

	/// <summary>
	/// 拡張ユニットとスキルブックの売却画面を開く。
	/// </summary>
	public static void OpenExtensionAndSkillBook(ListType listType = ListType.All)
	{
		OpenInternal(typeof(ShopSellOtherScene), GetExtensionAndSkillBookSceneParam(), listType);
	}

	/// <summary>
	/// 背景色タイプ。
	/// </summary>
	protected override SpriteNameUtil.ColorType _colorType { get { return SpriteNameUtil.ColorType.Blue; } }

	private void Update()
	{
		if(!_isMultiSellMode)
		{
			return;
		}

		// The cast is direct, so every cell in this container must be an OtherItemListItem.
		// Inactive cells are skipped.
		foreach(ListItemBase listItem in _listContainer.items)
		{
			OtherItemListItem otherItemListItem = (OtherItemListItem)listItem;
			if(otherItemListItem != null && otherItemListItem.gameObject.activeSelf
			   && otherItemListItem.isSelectedMultiSell)
			{
				otherItemListItem.selectedIcon.transform.localScale = _targetScale.transform.localScale;
			}
		}
	}

	/// <summary>
	/// 初期化。
	/// </summary>
	public override void Awake()
	{
		_useSort = true;
		_baseSort = new SortUtil.SortInfo(SortType.Name, SortOrder.Ascending);
		_defaultSort = new SortUtil.SortInfo(SortType.Price, SortOrder.Ascending);
		_sortTypes = new SortType[]
		{
			SortType.Price
		};

		// Capacity matches the bulk-sale limit, because the list never holds more than that.
		_selectedExtensions = new List<UserExtensionLargeData>(_multiSellMaxAmount);
		_isMultiSellMode = false;

		// Both sliding objects start hidden, and the counter shows "0/20" before any tab is
		// chosen.
		if(_sellModeChangeButton != null)
		{
			_sellModeChangeButton.transform.localPosition = _hideMultiSellObjectPosition;
		}

		if(_multiSellGroup != null)
		{
			_multiSellGroup.transform.localPosition = _hideMultiSellObjectPosition;
		}

		_selectedExtensions.Clear();
		_selectedItemSellCoinTotal = 0;
		UpdateMultiSellGroup();

		base.Awake();
		// as the scene file wired: the sell mode button, the bulk sale group's stop and sell buttons, and the back button
		WireTaps(new GameObject[] { _sellModeChangeButton }, new string[] { "OnTapSellModeChangeButton" });
		WireTaps("OnTapStopMultiSellModeButton", "OnTapMultiSellButton", "OnTapBack");
	}

	public override BgmId bgmId
	{
		get
		{
			return BgmId.Shop;
		}
	}

	public override void Init()
	{
		base.Init();

		ShopSellProcess.Instanse.AddCompleteEvent(OnCompleteSell);

		// The amount display is set up again after every sale and tab change, so it tracks the
		// current list type.
		_itemAmount.Setup(_listType, true);
	}

	public override void InitAsync(System.Action onComplete)
	{
		// Base initialization runs whether the gold request succeeds or fails. On failure it
		// starts before the error is handled, so the scene still finishes loading.
		MarketServiceGenerated.New()
			.GoldInformation(
				false,
				onSuccess: (int havingAmount, int free, int paid) => base.InitAsync(onComplete),
				onFailure: metadata => {
					base.InitAsync(onComplete);
					SystemMessageManager.Instance.HandleError(metadata);
				}
			);
	}

	/// <summary>
    /// 破棄
	/// </summary>
	public override void Format()
	{
		base.Format();

		// The singleton outlives this scene, so the handler must be removed here or a later sale
		// would call into a discarded scene.
		ShopSellProcess.Instanse.RemoveCompleteEvent(OnCompleteSell);
	}

	private void OnCompleteSell()
	{
		UpdateGoldDisplay();
		UpdateCoinDisplay();

		// Sold extensions are gone, so the selection and total are reset before SetList rebuilds
		// the cells from current user data.
		_selectedItemSellCoinTotal = 0;
		_selectedExtensions.Clear();

		if(_isMultiSellMode)
		{
			UpdateMultiSellGroup();
		}

		SetList();

		_itemAmount.Setup(_listType, true);
	}

	/// <summary>
	/// タブが選択された時に呼ばれる
	/// </summary>
	/// <param name="tabIndex">Tab index.</param>
	protected override void OnSelectTab(int tabIndex)
	{
		base.OnSelectTab(tabIndex);

		// 拡張ユニットならまとめて売却できるようにする。
		if(_listType != ListType.Extension)
		{
			// Leaving the extension tab ends bulk mode and hides both the mode button and the bulk
			// bar. It also drops any selection, so switching back never restores old picks.
			_isMultiSellMode = false;
			ChangeSellMode(false, false);

			_selectedExtensions.Clear();
			_selectedItemSellCoinTotal = 0;
			UpdateMultiSellGroup();
			_zPadding.height = 30;
		}
		else
		{
			// On the extension tab only the mode button slides in; bulk mode itself starts when
			// that button is tapped.
			ChangeSellMode(true, false);
			_zPadding.height = 120;
		}

		_itemAmount.Setup(_listType, true);
	}

	/// <summary>
	/// アイテム一覧制作。
	/// </summary>
	protected override void SetItemList(ItemData.Category category)
	{
		List<UserItemLargeData> userItems = MyUserData.Instance.GetUserItemByCategory(category);

		foreach(UserItemLargeData userItem in userItems)
		{
			OtherItemListItem.Param param = new OtherItemListItem.Param(userItem, OtherItemListItem.PriceType.Sell, OtherItemListItem.SellType.Shop, OnSelectCell);
			_paramList.Add(param);
		}
	}

	/// <summary>
	/// ユーザー拡張ユニット一覧制作。
	/// </summary>
	protected override void SetUserExtensionList()
	{
		foreach(UserExtensionLargeData userExtension in MyUserData.Instance.userExtensions)
		{
			//// 合体中のものは除外する
			if(userExtension.attachedUserGameItemId != null &&
			   userExtension.attachedUserGameItemId != 0)
			{
				continue;
			}

			OtherItemListItem.Param param = new OtherItemListItem.Param(userExtension, OtherItemListItem.PriceType.Sell, OtherItemListItem.SellType.Shop, OnSelectCell, false, OnLongSelectCell);
			_paramList.Add(param);
		}
	}


	/// <summary>
	/// きゅーちゃん拡張ユニット一覧作成。
	/// </summary>
	protected override void SetUserCutieItemList()
	{
		foreach(UserCutieGrowthItemData growthItem in MyUserData.Instance.cutieGrowthItems)
		{
			OtherItemListItem.Param param = new OtherItemListItem.Param(growthItem, OtherItemListItem.PriceType.Sell, OtherItemListItem.SellType.Shop, OnSelectCell);
			_paramList.Add(param);
		}

		foreach(UserCutieCureItemData cureItem in MyUserData.Instance.cutieCureItems)
		{
			OtherItemListItem.Param param = new OtherItemListItem.Param(cureItem, OtherItemListItem.PriceType.Sell, OtherItemListItem.SellType.Shop, OnSelectCell);
			_paramList.Add(param);
		}


		foreach(UserCutieUtilityItemData utilityItems in MyUserData.Instance.cutieUtilityItems)
		{
			OtherItemListItem.Param param = new OtherItemListItem.Param(utilityItems, OtherItemListItem.PriceType.Sell, OtherItemListItem.SellType.Shop, OnSelectCell);
			_paramList.Add(param);
		}
	}


	/// <summary>
	/// スキルブック一覧作成。
	/// </summary>
	protected override void SetSkillBookItemList()
	{
		foreach(UserSkillBookData skillBook in MyUserData.Instance.skillBooks)
		{
			OtherItemListItem.Param param = new OtherItemListItem.Param(skillBook, OtherItemListItem.PriceType.Sell, OtherItemListItem.SellType.Shop, OnSelectCell);
			_paramList.Add(param);
		}
	}


	/// <summary>
	/// 展示限定アイテム一覧を制作。
	/// </summary>
	protected override void SetShowOnlyItem()
	{
		// Only display-only items whose type allows shop display are listed.
		List<UserItemLargeData> showOnlyItems = MyUserData.Instance.userItems.FindAll(m => m.item.category == ItemData.Category.ShowOnlyItem && (m.item.type == ItemBase.ItemType.DisplayShopOnly || m.item.type == ItemBase.ItemType.DisplayLockerAndShop));
		foreach(UserItemLargeData showOnlyItem in showOnlyItems)
		{
			OtherItemListItem.Param param = new OtherItemListItem.Param(showOnlyItem, OtherItemListItem.PriceType.Sell, OtherItemListItem.SellType.Shop, OnSelectCell);
			_paramList.Add(param);
		}
	}

	/// <summary>
	/// リストアイテムが選択された。
	/// </summary>
	private void OnSelectCell(object data)
	{
		if(!_isMultiSellMode)
		{
			ShopSellProcess.Instanse.ShowShopSellItemInfomation(data);
		}
		else
		{
			// A bulk-mode tap counts only for an extension on the extension tab while fewer than
			// 20 are picked. At 20 every tap is ignored, including a tap to deselect, until a
			// cancel removes one.
			if(data != null && data is UserExtensionLargeData
			   && _selectedExtensions.Count < _multiSellMaxAmount
			   && _listType == ListType.Extension)
			{
				OtherItemListItem table = null;
				OtherItemListItem.Param param = null;
				GetListItem(data, out table, out param);

				if(table != null && param != null)
				{
					UserExtensionLargeData userExtension = data as UserExtensionLargeData;
					// A locked unit keeps its state and a dialog is shown instead. Both the cell
					// flag and the param flag are flipped, so the choice survives cell reuse.
					if(!userExtension.isLocked)
					{
						table.isSelectedMultiSell = !table.isSelectedMultiSell;
						param.isSelected = table.isSelectedMultiSell;

						if(table.isSelectedMultiSell)
						{
							_selectedExtensions.Add(userExtension);
							// A missing extensionSaleCoin counts as 0. For example, picking units
							// worth 300 and 150 gives a total of 450, and unpicking the 300 unit
							// brings it back to 150.
							_selectedItemSellCoinTotal += userExtension.gameItem.extensionSaleCoin != null ? userExtension.gameItem.extensionSaleCoin.Value : 0;
						}
						else
						{
							_selectedExtensions.Remove(userExtension);
							_selectedItemSellCoinTotal -= userExtension.gameItem.extensionSaleCoin != null ? userExtension.gameItem.extensionSaleCoin.Value : 0;
						}
					}
					else
					{
						DialogWindow.Open(Localization.instance.Get("shop_multi_sell_start"), Localization.instance.Get("shop_multi_sell_locked_item_sell_message"), DialogBase.CreateSpriteButtonParams(Button.CommonButtonSpriteName.Ok, SpriteNameUtil.ColorType.Blue), null, null, false, null, SpriteNameUtil.ColorType.Blue);
					}
				}

				UpdateMultiSellGroup();

				// The 20th pick opens the confirmation at once. Cancelling it runs
				// OnTapMultiSellCancelButton, which unpicks that 20th unit.
				if(_selectedExtensions.Count >= _multiSellMaxAmount)
				{
					ShopSellProcess.Instanse.ShowShopMultiSellExtensionInformation(_selectedExtensions, OnTapMultiSellCancelButton);
				}
			}
		}
	}


	private void GetListItem(object data, out OtherItemListItem item, out OtherItemListItem.Param param)
	{
		item = null;
		param = null;

		// Finds the param holding this data, then maps its index onto the pooled cells with a
		// modulo. With 10 cells, param 23 maps to cell 3. Both outputs stay null when nothing
		// matches.
		for(int i = 0; i < _paramList.Count; i++)
		{
			if(_paramList[i].val != null && _paramList[i].val == data)
			{
				int idx = i % _listContainer.Count;
				item = (OtherItemListItem)_listContainer.GetItemAt(idx);
				param = (OtherItemListItem.Param)_paramList[i];
				break;
			}
		}
	}

	/// <summary>
	/// リストアイテムがロングタップされた
	/// 拡張ユニットのみ対象
	/// </summary>
	private void OnLongSelectCell(object data)
	{
		// A long press opens the single-extension window. Its decide callback re-runs
		// OnSelectCell, which toggles the unit's bulk selection. The cell's current selection
		// state is passed as the window's isCancel flag.
		if(_isMultiSellMode && data != null && data is UserExtensionLargeData)
		{
			OtherItemListItem table = null;
			OtherItemListItem.Param param = null;
			GetListItem(data, out table, out param);

			if(table != null)
			{
				ShopSellProcess.Instanse.ShowShopSellExtensionInfomation(
					(UserExtensionLargeData)data,
					(@extension, requestAmount) =>
					{
						OnSelectCell(data);
					},
					table.isSelectedMultiSell);
			}
		}
	}

	/// <summary>
	/// 一覧へボタン押下。
	/// </summary>
	private void OnTapBack()
	{
        // Returning to the shop top opens it on its sell state; otherwise the previous scene is
        // restored as it was.
        if (SceneManager.Instance.previousMainScene == typeof(ShopTopScene))
        {
            SceneManager.Instance.BackScene(ShopTopScene.State.Sell);
        }
        else
        {
            SceneManager.Instance.BackScene();
        }
    }

    /// <summary>
    /// Androidの戻るボタンが押された。
    /// </summary>
    public override void OnAndroidBackButton()
    {
        OnTapBack();
    }

	public override SpriteNameUtil.ColorType GetSystemMessageDialogColor()
	{
		return SpriteNameUtil.ColorType.Blue;
	}

	private void OnTapSellModeChangeButton()
	{
		// Slides the mode button out and the bulk bar in.
		_isMultiSellMode = true;
		ChangeSellMode(false, true);
	}

	private void OnTapStopMultiSellModeButton()
	{
		_isMultiSellMode = false;
		ChangeSellMode(true, false);

		// Clears the selection mark on the cell of each picked extension, found through the same
		// modulo mapping as GetListItem, before the list and total are emptied.
		foreach(var userExtension in _selectedExtensions)
		{
			for(int i = 0; i < _paramList.Count; i++)
			{
				if(_paramList[i].val != null && _paramList[i].val is UserExtensionLargeData &&
				   (UserExtensionLargeData)_paramList[i].val == userExtension)
				{
					OtherItemListItem otherItemListItem = (OtherItemListItem)_listContainer.GetItemAt(i % _listContainer.Count);
					if(otherItemListItem != null)
					{
						otherItemListItem.isSelectedMultiSell = false;
						break;
					}
				}
			}
		}

		_selectedItemSellCoinTotal = 0;
		_selectedExtensions.Clear();
		UpdateMultiSellGroup();
	}

	private void ChangeSellMode(bool isModeChangeButtonShow, bool isMultSellGroupShow)
	{
		// A clear shield covers the screen during the slide. It is lifted when the bulk bar's
		// tween ends, and both tweens share the 0.4 second duration.
		ShieldManager.Instance.DisplayClearShield();

		HOTween.To(_sellModeChangeButton.transform, _changeSellModeDuration,
		           new TweenParms().Prop("localPosition", isModeChangeButtonShow ? _showMultiSellObjectPosition : _hideMultiSellObjectPosition).Ease(EaseType.EaseInOutExpo));

		HOTween.To(_multiSellGroup.transform, _changeSellModeDuration,
		           new TweenParms().Prop("localPosition", isMultSellGroupShow ? _showMultiSellObjectPosition : _hideMultiSellObjectPosition).Ease(EaseType.EaseInOutExpo)
		           .OnComplete(() => ShieldManager.Instance.HideClearShield()));
	}

	/// <summary>
	/// まとめて売却ボタンが押された
	/// </summary>
	private void OnTapMultiSellButton()
	{
		// Does nothing while the selection is empty.
		if(_selectedExtensions != null && _selectedExtensions.Count > 0)
		{
			ShopSellProcess.Instanse.ShowShopMultiSellExtensionInformation(_selectedExtensions, OnTapMultiSellCancelButton);
		}
	}

	/// <summary>
	/// まとめて売却がキャンセルされた
	/// </summary>
	private void OnTapMultiSellCancelButton()
	{
		// Runs only when 20 are picked, that is, after the automatic confirmation. It unpicks the
		// last entry, subtracts its coin and refreshes the bar, so one more tap can be accepted.
		if(_selectedExtensions.Count >= _multiSellMaxAmount)
		{
			UserExtensionLargeData removeTarget = _selectedExtensions[_multiSellMaxAmount - 1];
			if(removeTarget == null)
			{
				return;
			}

			for(int i = 0; i < _paramList.Count; i++)
			{
				if(_paramList[i] != null && (UserExtensionLargeData)_paramList[i].val == removeTarget)
				{
					OtherItemListItem item = (OtherItemListItem)_listContainer.GetItemAt(i % _listContainer.Count);
					if(item != null)
					{
						item.isSelectedMultiSell = false;
						_selectedItemSellCoinTotal -= removeTarget.gameItem.extensionSaleCoin != null ? removeTarget.gameItem.extensionSaleCoin.Value : 0;
						_selectedExtensions.Remove(removeTarget);
						UpdateMultiSellGroup();
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Shows the count against the limit, for example "3/20", and the coin total. Each display is
	/// skipped if it is not assigned.
	/// </summary>
	private void UpdateMultiSellGroup()
	{
		if(_sellItemCount != null)
		{
			_sellItemCount.SetNumberFormat(string.Format("{0}/{1}", _selectedExtensions.Count, _multiSellMaxAmount));
		}

		if(_sellTotalCoin != null)
		{
			_sellTotalCoin.SetNumber(_selectedItemSellCoinTotal);
		}
	}
}
