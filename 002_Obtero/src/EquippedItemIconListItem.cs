/*
 * Builds one cell of an equipment icon list. EquippedItemIconListItemParam carries either an owned
 * item or, for an empty slot, a category and an item type, and EquippedItemIconListItem.SetUp
 * turns that into the icon, amount, equipped label and take-off sprite. SetUp first resets the
 * status widget and the take-off sprite, then picks a branch by the runtime type of the stored
 * item, so a reused cell does not keep the previous row's labels. The two read-only properties
 * return that same stored item cast to one of the two large-data types. The lock frame and lock
 * icon are switched by public methods that other code calls.
 */
using static Obtero.Const;
using Obtero.Models.Data;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Two constructors give two states: an owned item, which leaves category and type at their
/// defaults, or an empty slot, which leaves userItemData null. SetUp tells the two apart by that
/// null.
/// </summary>
public class EquippedItemIconListItemParam : ListItemParam
{
	/// <summary>
	/// カテゴリ
	/// </summary>
	public ItemData.Category category;

	/// <summary>
	/// アイテムタイプ
	/// </summary>
	public ItemBase.ItemType type;

	/// <summary>
	/// カラムが初期装備だった場合(null用)=アバター初期装備アイテム）
	/// </summary>
	public bool isEquippedDefault;

	/// <summary>
	/// セットするアイテム情報
	/// </summary>
	public UserItemBase userItemData { get; private set; }

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="userItemData">セット対象アイテムの所持データ</param>
	public EquippedItemIconListItemParam(UserItemBase userItemData, Action<object> onSelect, Action<object> onLongSelect) : base(userItemData, onSelect, onLongSelect)
	{
		// Besides the copy kept here, the item goes to the base as the value passed back on
		// select.
		this.userItemData= userItemData;
	}
	/// <summary>
	/// コンストラクタ
	/// カラム初期装備しているアバター用
	/// </summary>
	/// <param name="category">アイテムのカテゴリ</param>
	/// <param name="type">初期装備しているアイテムタイプ</param>
	public EquippedItemIconListItemParam(ItemData.Category category, ItemBase.ItemType type, Action<object> onSelect, Action<object> onLongSelect) : base(type, onSelect, onLongSelect)
	{
		// userItemData stays null here, which is what sends SetUp into its empty-slot branch. The
		// base receives the item type as the select value.
		this.category = category;
		this.type= type;
	}
}

/// <summary>
/// The serialized widgets are assigned in the inspector; SetUp uses _amountNumberImage, _itemIcon
/// and _selectEffect without null checks, so those three must be set.
/// </summary>
public class EquippedItemIconListItem : ListItemBase
{
	/// <summary>
	/// アイテムアイコン
	/// </summary>
	[SerializeField]
	private ItemIcon _itemIcon = null;

	/// <summary>
	/// 外すを表すスプライト
	/// </summary>
	[SerializeField]
	private UISprite _takeOffSprite = null;


	/// <summary>
	/// 装備中表示ステータスウィジット
	/// </summary>
	[SerializeField]
	private EquippedItemStatusDisplay _equippedItemStatus = null;

	/// <summary>
	/// 鍵スプライト
	/// </summary>
	[SerializeField]
	private UISprite _lockSprite = null;

	/// <summary>
	/// 選択状態を現すUIフレーム
	/// </summary>
	[SerializeField]
	private SelectEffect _selectEffect = null;

	/// <summary>
	/// アイテムの引き数
	/// </summary>
	[SerializeField]
	private NumberImage _amountNumberImage = null;

	/// <summary>
	/// セットアイテムデータ
	/// </summary>
	/// <value>The user item data.</value>
	public UserItemLargeData userItemData
	{
		get
		{
			// Returns null when no param is set, when the param is another ListItemParam type, or
			// when the stored item is not a UserItemLargeData.
			if (this.listItemParam == null)
			{
				return null;
			}
			EquippedItemIconListItemParam itemParam = this.listItemParam as EquippedItemIconListItemParam;
			if (itemParam == null)
			{
				return null;
			}
			return itemParam.userItemData as UserItemLargeData;
		}
	}

	/// <summary>
	/// セットアイテムデータ
	/// </summary>
	/// <value>The user item data.</value>
	public Obtero.Models.Data.UserGameItemLargeData userGameItemData
	{
		get
		{
			// Same lookup as userItemData but cast to the game-item type, so for any one cell at
			// most one of the two properties is non-null.
			if (this.listItemParam == null)
			{
				return null;
			}
			EquippedItemIconListItemParam itemParam = this.listItemParam as EquippedItemIconListItemParam;
			if (itemParam == null)
			{
				return null;
			}
			return itemParam.userItemData as Obtero.Models.Data.UserGameItemLargeData;
		}
	}

	/// <summary>
	/// 表示データ設定
	/// </summary>
	/// <param name="listItemParam">List item parameter.</param>
	public override void SetUp(ListItemParam listItemParam)
	{
		// The base runs first; the cast below throws if the param is some other ListItemParam
		// type, and a null param returns before any widget is touched.
		base.SetUp(listItemParam);

		//初期化
		EquippedItemIconListItemParam itemParam = (EquippedItemIconListItemParam)listItemParam;
		if (itemParam == null)
		{
			return;
		}

		// Resetting here matters because cells are reused: without it a row would keep the
		// "equipped" label or take-off sprite of the row shown before.
		if (_equippedItemStatus != null)
		{
			_equippedItemStatus.Hide();
		}

		if (_takeOffSprite != null)
		{
			_takeOffSprite.gameObject.SetActive(false);
		}

		// A null item means an empty slot; long tap is switched off since there is no item to
		// inspect.
		if (itemParam.userItemData == null)
		{
			//-------------------------------------
			// アイテムが装備されていない場合
			//-------------------------------------
			this.isLongTapEnable = false;
			_amountNumberImage.gameObject.SetActive(false);
			// Only avatar slots get an icon here: the one returned by GetEmptyIdAvatarItem for the
			// slot type, plus the take-off sprite. Other categories leave the icon as it was.
			if (itemParam.category == Obtero.Models.Data.ItemData.Category.AvatarItem)
			{	// 装備解除
				_itemIcon.SetItemData(itemParam.type.GetEmptyIdAvatarItem(), 1);
				if (_takeOffSprite != null)
				{
					_takeOffSprite.gameObject.SetActive(true);
				}
			}
			HideLockedFrame();
		}
		else
		{
			// Any item that is neither of the two large-data types passes both checks without a
			// match, so only the resets above and the lock-icon flag below apply.
			if (itemParam.userItemData is UserItemLargeData)
			{
				//-------------------------------------
				// アイテムが装備してある場合
				//-------------------------------------
				this.isLongTapEnable = true;
				UserItemLargeData data = itemParam.userItemData as UserItemLargeData;
				_itemIcon.SetItemData(data.itemId, 1);
				// Equipped takes precedence over registered in a set, so an item that is both
				// shows only "label_equiped".
				if (data.isEquipped == true)
				{
					this.ShowEquippedStatus("label_equiped");
				}
				else if (data.isRegisteredEquipmentSet == true)
				{
					this.ShowEquippedStatus("label_equiped_set");
				}
				//アイテム数量の表示設定
				if (data.havingAmount > 1)
				{
					// The count is shown only above one: havingAmount 3 shows "3", while 1 or 0
					// hides the number.
					_amountNumberImage.gameObject.SetActive(true);
					_amountNumberImage.SetNumber(data.havingAmount);

				}
				else
				{
					_amountNumberImage.gameObject.SetActive(false);
				}
				HideLockedFrame();

			}
			else if (itemParam.userItemData is Obtero.Models.Data.UserGameItemLargeData)
			{
				//-------------------------------------
				// アイテムが装備してある場合
				//-------------------------------------
				this.isLongTapEnable = true;
				Obtero.Models.Data.UserGameItemLargeData data = itemParam.userItemData as Obtero.Models.Data.UserGameItemLargeData;
				_itemIcon.SetGameItemData(data, 1);
				if (data.isEquipped == true)
				{
					// Only the main-equipped case also turns on the frame. A sub-equipped item
					// gets the text alone, and the game-item branch never shows an amount.
					if (data.IsMainEquiped() == true)
					{
						this.ShowEquippedStatus("label_equiped_main", true);
					}
					else
					{
						this.ShowEquippedStatus("label_equiped_sub");
					}
				}
				else if (data.isRegisteredEquipmentSet == true)
				{
					this.ShowEquippedStatus("label_equiped_set");
				}

				//アイテム数量の表示設定
				_amountNumberImage.gameObject.SetActive(false);
				HideLockedFrame();
			}
		}

		// This runs after every branch, including the empty-slot one.
		_itemIcon.isDisplayLockIcon = true;
	}

	/// <summary>
	/// 装備ステータスの表示
	/// </summary>
	/// <param name="spriteName">表示させるスプライト名</param>
	/// <param name="showFrame">Show frame.</param>
	void ShowEquippedStatus( string spriteName , bool showFrame = false)
	{
		// Does nothing without a status widget. It never hides the frame, so SetUp's earlier Hide
		// call is what clears a frame left from a previous row.
		if (_equippedItemStatus == null)
		{
			return;
		}

		_equippedItemStatus.ShowText(spriteName);

		if (showFrame == true)
		{
			_equippedItemStatus.ShowFrame();
		}
	}

	/// <summary>
	/// アイテムアイコンの鍵表示の切り替え
	/// </summary>
	/// <param name="isLocked">アイテムが施錠状態か</param>
	public void DisplayItemIconLockSprite(bool isLocked)
	{
		// Sets the lock state of the icon; unlike the frame methods below, SetUp never resets it.
		_itemIcon.isLocked = isLocked;
	}

	/// <summary>
	/// 画面ロックを示すフレームを表示
	/// </summary>
	public void ShowLockedFrame()
	{
		// The lock frame reuses the selection effect, so showing it and showing a selection are
		// the same visual.
		_selectEffect.Select(true);
	}
	
	/// <summary>
	/// 画面ロックを示すフレームを非表示
	/// </summary>
	public void HideLockedFrame()
	{
		_selectEffect.Select(false);
	}

	/// <summary>
	/// アイテムアイコンのスケールを取得
	/// </summary>
	/// <returns>The local scale item icon.</returns>
	public Vector3 GetLocalScaleItemIcon()
	{
		// Only the icon's own local scale; parent scaling is not included.
		return _itemIcon.transform.localScale;
	}
}
