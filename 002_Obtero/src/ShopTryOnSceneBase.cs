/*
 * Base for shop list scenes where choosing an item dresses the player avatar in it. A selection
 * tries the item on, highlights its list entry and slides the buy button in; ResetSelect undoes
 * all of this when the tab, the sort or a purchase changes. Buying goes through OnDecide with a
 * value of 1 from the buy button, a long press or the popup. After a purchase, ShopPurchaseProcess
 * calls OnEquip, which keeps the new items, prepares the equip motion and closes the shop window,
 * and then OnComplete, which plays that motion. Init registers these handlers and Format removes
 * them, so the two must stay paired.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Obtero.Models.Data;
using Holoville.HOTween;

/// <summary>
/// 試着付きショップシーンの基底クラス
/// </summary>
public class ShopTryOnSceneBase : ShopTabItemSceneBase
{
	/// <summary>
	/// X position where the buy button is parked while hidden; PlayMenuButtonAnimation tweens it
	/// back to _buyButtonBasePosition.
	/// </summary>
	private const float POS_X_MENU_BUTTON_OUT = 800;
	//メニューボタンの演出時間
	private const float DURATION_MENU_BUTTON_APPEAR = 0.25f;

	[SerializeField]
	protected EquipAnimation _playerAvatar;
	[SerializeField]
	private GameObject _menuButtonsRoot;
	[SerializeField]
	private Transform _buyButton;
	[SerializeField]
	private ShopEquipMotion _shopEquipMotion;
	[SerializeField]
	private GameObject _itemNameRoot;
	[SerializeField]
	private UILabel _itemNameLabel;

	/// <summary>
	/// Taken in Init before ResetSelect moves the button to x 800, so it holds the button's layout
	/// position; taking it after that move would make the slide-in end off screen.
	/// </summary>
	private Vector3 _buyButtonBasePosition;
	private ShopItemDataEntity _selectedShopItem;
	private ShopItemListItem _selectedListItem;
	/// <summary>
	/// Items handed to OnEquip. A non-null, non-empty list means an equip motion is pending;
	/// OnComplete checks for this, and the motion's completion callback clears it.
	/// </summary>
	private List<UserItemLargeData> _afterItems;

	public override void Awake()
	{
		base.Awake();
		// The scene file wired the buy button to OnTapBuy.
		UIButtonMessage m = _buyButton.gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapBuy";
		// as the scene file wired: the back button
		WireTaps("OnTapBack");
		// as the scene file made it: the buy button sat under the menu buttons' root, hidden with it until an item is chosen
		_buyButton.parent = _menuButtonsRoot.transform;
		// as the prefab did: the item name label sat under its root, hidden with it when no item is chosen
		_itemNameLabel.transform.parent = _itemNameRoot.transform;
	}

	public override void Init()
	{
		base.Init();

		this._itemList.onDragWillStart += OnDragWillStart;
		this._itemList.onLongSelectItem += OnLongSelectItem;

		this._selectedShopItem = null;
		this._selectedListItem = null;
		this._menuButtonsRoot.SetActive(false);
		this._buyButtonBasePosition = _buyButton.localPosition;

		ShopPurchaseProcess.Instanse.AddEquipEvent(this.OnEquip);
		ShopPurchaseProcess.Instanse.AddCloseEvent(this.OnComplete);
		// シーン開始時、アバターに装備をセットする
		this._playerAvatar.SetUp();
		ResetSelect();
	}
	public override void Format()
	{
		ShopPurchaseProcess.Instanse.RemoveEquipEvent(this.OnEquip);
		ShopPurchaseProcess.Instanse.RemoveCloseEvent(this.OnComplete);
		this._itemList.onDragWillStart -= OnDragWillStart;
		this._itemList.onLongSelectItem -= OnLongSelectItem;
		base.Format();
	}
	public override void StartScene()
	{
		this._playerAvatar.PlayLoopAnimation(EquipAnimation.AnimationType.Stand);
		base.StartScene();
	}

	private void OnDragWillStart()
	{
	}

	protected void OnTapPopupBuying(ShopItemDataEntity shopItem)
	{
		// 「今日はなし」で閉じた場合でも購入するので、valueは1
		OnDecide(shopItem, 1);
	}

	protected override void OnSelectTab(int tabIndex)
	{
		base.OnSelectTab(tabIndex);
		ResetSelect();
	}
	protected override void OnSelectTabComplete(int tabIndex)
	{
		StartCoroutine(CoOnSelectTabComplete(tabIndex));
	}
	/// <summary>
	/// Takes the tried item off, waits a frame, then starts the list refresh for the new tab.
	/// </summary>
	protected IEnumerator CoOnSelectTabComplete(int tabIndex)
	{
		this.TryOnItem(null);
		yield return null;

		StartCoroutine(this.CoRefreshList(tabIndex));
	}
	protected override void OnSelectSort(SortUtil.SortInfo sortInfo)
	{
		base.OnSelectSort(sortInfo);
		ResetSelect();
	}
	protected virtual void OnLongSelectItem(ShopItemDataEntity selectItem)
	{
		// 「今日はなし」で閉じた場合でも購入するので、valueは1
		OnDecide(selectItem, 1);
	}
	protected override void onSelectItem (ShopItemDataEntity selectItem)
	{
		this._selectedShopItem = selectItem;
		StartCoroutine(CoOnSelectItem());
	}
	private IEnumerator CoOnSelectItem()
	{
		TryOnItem(_selectedShopItem);
		yield return null;

		// After the frame wait the scene may already be destroyed, in which case the highlight and
		// the button animation are skipped.
		if (this.isDestroiedObject)
		{
			yield break;
		}
		// Moves the highlight from the previously selected entry to the new one.
		if (this._selectedListItem != null)
		{
			this._selectedListItem.StopSelect();
		}
		this._selectedListItem = this._itemList.GetListItem(_selectedShopItem);
		this._selectedListItem.PlaySelect();

		PlayMenuButtonAnimation();
	}
	protected override void OnCompleteBuy()
	{
		base.OnCompleteBuy();
		ResetSelect();
	}

	protected void TryOnItem(ShopItemDataEntity selectItem)
	{
		if (this._itemNameRoot != null)
		{
			this._itemNameRoot.SetActive(selectItem != null);
		}

		if (selectItem != null)
		{
			// 選択したアイテムをアバターに試着させる
			this._playerAvatar.SetUp(selectItem.GetItemMasterData() as Obtero.Models.Data.ItemData);
			if (this._itemNameLabel != null)
			{
				this._itemNameLabel.text = selectItem.GetName();
			}
		}
		else
		{
			// 選択解除で消す
			this._playerAvatar.ClearEquippedItemData();
		}
	}
	private void PlayMenuButtonAnimation()
	{
		this._menuButtonsRoot.SetActive(true);
		// The target is absolute, so selecting another item while the button is already shown
		// leaves it where it is.
		HOTween.To(this._buyButton, DURATION_MENU_BUTTON_APPEAR, new TweenParms()
		 .Prop("localPosition", _buyButtonBasePosition)
		 .Ease(EaseType.EaseOutQuint)
		 );
	}

	/// <summary>
	/// The button can only be tapped after a selection, because Awake put it under
	/// _menuButtonsRoot, which only PlayMenuButtonAnimation activates.
	/// </summary>
	private void OnTapBuy()
	{
		// 「今日はなし」で閉じた場合でも購入するので、valueは1
		OnDecide(_selectedShopItem, 1);
	}
	private void ResetSelect()
	{
		// The old highlight is stopped before its reference is dropped; then the menu hides, the
		// button is parked at x 800 and the tried item is cleared from the avatar.
		if (this._selectedListItem != null)
		{
			this._selectedListItem.StopSelect();
		}
		this._selectedShopItem = null;
		this._selectedListItem = null;
		this._menuButtonsRoot.SetActive(false);
		this._buyButton.LocalX(POS_X_MENU_BUTTON_OUT);
		if (this._itemNameRoot != null)
		{
			this._itemNameRoot.gameObject.SetActive(false);
		}
		TryOnItem(null);
	}

	
	/// <summary>
	/// Stores afterItems before PrepareEquip, which iterates them; BringItem is then called on the
	/// equip motion, and playback waits for OnComplete.
	/// </summary>
	protected void OnEquip(List<UserItemLargeData> beforeItems, List<UserItemLargeData> afterItems)
	{
		// 保存しておく
		this._afterItems = afterItems;
		// 下準備。当てられるまでは装備解除。
		PrepareEquip();
		// タップは禁止されているので、ここからは演出優先。
		_shopEquipMotion.BringItem();
	}
	protected void OnComplete()
	{
		// Plays the equip motion only if OnEquip left items and the completion callback has not
		// cleared them yet.
		if (this._afterItems != null && this._afterItems.Count > 0)
		{
			PlayEquip();
		}
	}
	private void OnTapBack()
	{
		// 元のシーンが「ShopTopScene」なら、選択状態を復帰する
		if (Singleton<SceneManager>.Instance.previousMainScene == typeof(ShopTopScene))
		{
			// Passing State.Buy makes ShopTopScene open with the item menu in place instead of the
			// main menu.
			Singleton<SceneManager>.Instance.BackScene(ShopTopScene.State.Buy);
		}
		else
		{
			Singleton<SceneManager>.Instance.BackScene();
		}
	}
	public override void OnAndroidBackButton()
	{
		this.OnTapBack();
	}

	private void PrepareEquip()
	{
		foreach (var afterItem in this._afterItems)
		{
			// Each item gets three callbacks on the equip motion. Before equipping,
			// ClearSwitchEquippedItemData runs; on equipping, the equip sound and animation play;
			// on finishing, the pending items are dropped and the clear shield is hidden.
			_shopEquipMotion.Setup(afterItem.item
				, () => {
					// 下準備
					this._playerAvatar.ClearSwitchEquippedItemData();
				}
				, () => {
					// 装着
					Singleton<SoundManager>.Instance.PlaySE(SeId.Equip, 0);
					this._playerAvatar.PlayEquipAnimation(EquipAnimation.AnimationType.None);
				}
				, () => {
					// 完了
					this._afterItems = null;
					Singleton<ShieldManager>.Instance.HideClearShield(null);
				}
			);
		}
		StartCoroutine(DelayCloseWindow());
	}
	private IEnumerator DelayCloseWindow()
	{
		// Runs only when a ShopCommonWindow is active: its item icon is hidden at the end of this
		// frame, and the window closes 0.4 s later.
		ShopCommonWindow window = Singleton<SceneManager>.Instance.GetActiveScene<ShopCommonWindow>();
		if (window != null)
		{
			// ここでウィンドウを非表示にしないとニアミス演出でウィンドウが表示されてしまう
			yield return new WaitForEndOfFrame();
			// アイコンを非表示にする
			window.HideItemIcon();
			yield return new WaitForSeconds(0.4f);
			window.CloseByEquippedItem();
		}
	}
	private void PlayEquip()
	{
		// The clear shield shown here is hidden by the completion callback that PrepareEquip set
		// up.
		Singleton<ShieldManager>.Instance.DisplayClearShield(null);
		_shopEquipMotion.Play();
	}
}
