/*
 * Lazily created singleton that turns a sell request into a confirmation window and then into a
 * sale. Scenes register completion and close callbacks here, and the Show methods open
 * confirmation windows through SceneManager.AddScene. Each window's decide callback points back to
 * an OnDecide method in this class. Single sales go to ShopCommonWindow.OpenSell with the
 * registered callbacks. Bulk sales record the coin balance, send id lists to the shop service, and
 * on success open a result window whose close runs the completion callbacks; failures go to
 * SystemMessageManager.
 */
using UnityEngine;
using System;

using Beltelio;
using Obtero.Models.Data;
using Obtero.Service;
using System.Collections.Generic;

/// <summary>
/// itemアイテム売却処理
/// </summary>
public class ShopSellProcess
{

    /// <summary>
    /// Coin balance taken just before a bulk sale request and read by OnSuccessMultiSellItem. Each
    /// bulk decision overwrites it.
    /// </summary>
    private int _beforeCoin;

    //　シングルトン生成用
    private static ShopSellProcess _instanse = null;

	// アイテム売却完了コールバック
	protected System.Action _onCompleteSellItem;

	// 閉じるコールバック
	protected System.Action _onCloseWindow;

    /// <summary>
    /// Created on first access and kept in a static field, so registered callbacks persist across
    /// scenes until removed or cleared by Init.
    /// </summary>
    public static ShopSellProcess Instanse
    {
        get
        {
            if (_instanse == null)
            {
                _instanse = new ShopSellProcess();
            }
            return _instanse;
        }
    }

	/// <summary>
	/// 初期化。
	/// </summary>
	public void Init()
	{
		// Drops every registered callback, including any that scenes added and have not removed.
		_onCompleteSellItem = null;
		_onCloseWindow = null;
	}

	/// <summary>
	/// アイテム売却完了のコールバックを登録する
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void AddCompleteEvent(System.Action callback)
	{
		// The delegate is multicast, so adding the same handler twice makes it run twice per sale,
		// and each remove takes off one copy.
		_onCompleteSellItem += callback;
	}

	/// <summary>
	/// 閉じるコールバックを登録する。
	/// </summary>
	/// <param name="onCloseWindow"></param>
	public void AddCloseEvent(System.Action onCloseWindow)
	{
		_onCloseWindow += onCloseWindow;
	}

	/// <summary>
	/// アイテム売却完了のコールバックを削除する
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void RemoveCompleteEvent(System.Action callback)
	{
		_onCompleteSellItem -= callback;
	}

	/// <summary>
	/// 閉じるコールバックを削除する。
	/// </summary>
	/// <param name="onCloseWindow"></param>
	public void RemoveCloseEvent(System.Action onCloseWindow)
	{
		_onCloseWindow -= onCloseWindow;
	}

	/// <summary>
	/// アイテムを売却画面を表示。
	/// </summary>
	/// <param name="data">Data.</param>
	public void ShowShopSellItemInfomation(object data)
	{
		Debug.Log("ShowShopSellItemInfomation");
		// Types are tested in this order and the first match wins; data matching none of them
		// opens nothing. Game items are tested before UserItemBase so their lock flag reaches the
		// window.
		if(data is CutieItemEntity)
		{
			ShowShopSellCutieItemInfomation((CutieItemEntity)data);
		}
		else if(data is UserSkillBookData)
		{
			ShowShopSellSkillBookInfomation((UserSkillBookData)data);
		}
		else if(data is UserGameItemLargeData)
		{
			UserGameItemLargeData ugi = (UserGameItemLargeData)data;
			ShowShopSellItemInfomation(ugi, OnDecide, false, ugi.isLocked);
		}
		else if(data is UserItemBase)
		{
			ShowShopSellItemInfomation((UserItemBase)data);
		}
		else if(data is UserExtensionLargeData)
		{
			ShowShopSellExtensionInfomation((UserExtensionLargeData)data);
		}
	}

	public void ShowShopSellItemInfomation(UserItemBase userItem)
	{
		//	装備はコンプリートロックをかまさない
		if(userItem is UserGameItemLargeData)
		{
			UserGameItemLargeData gameItem = (UserGameItemLargeData)userItem;
			ShowShopSellItemInfomation(gameItem, OnDecide, false, gameItem.isLocked);
		}
		else
		{
			ShowShopSellItemInfomation(userItem, OnDecide);
		}
	}

	public void ShowShopSellItemInfomation(UserItemBase userItem, ShopConfirmWindow.OnDecidedSellDelegate onDecide, bool isCancel = false, bool isLocked = false)
	{
		ShopConfirmWindow.SellParam param = new ShopConfirmWindow.SellParam();
		param.userItem = userItem;
		// The window starts from the item's sellable amount.
		param.currentAmount = userItem.canSellAmount;
		param.onDecided = onDecide;
		param.isCancel = isCancel;
		param.isLocked = isLocked;
		SceneManager.Instance.AddScene<ShopConfirmWindow>(
			onComplete: null,
			sceneParam: param);
	}

	/// <summary>
	/// 複数のアイテムを売却する時の画面を表示。
	/// </summary>
	/// <param name="userItems">User item.</param>
	public void ShowShopMultiSellItemInfomation(List<UserItemBase> userItems, System.Action onCancel)
	{
		ShopMultiSellConfirmWindow.ItemSellParam param = new ShopMultiSellConfirmWindow.ItemSellParam();
		param.userItems = userItems;
		param.onCancel = onCancel;
		// Confirming routes to the bulk game-item sale in this class, and cancelling runs the
		// caller's callback.
		param.onDecide = OnDecideMultiSellGameItem;
		SceneManager.Instance.AddScene<ShopMultiSellConfirmWindow>(
			onComplete: null,
			sceneParam: param);
	}

	/// <summary>
	/// きゅーちゃん拡張ユニット売却画面を表示。
	/// </summary>
	/// <param name="extension">Extension.</param>
	protected void ShowShopSellExtensionInfomation(UserExtensionLargeData extension)
	{
		// Uses this class's extension decide handler; the public overload lets a caller supply its
		// own.
		ShowShopSellExtensionInfomation(extension, OnDecideExtension);
	}

	public void ShowShopSellExtensionInfomation(UserExtensionLargeData extension, ShopExtensionConfirmWindow.OnDecidedSellDelegate onDecide, bool isCancel = false)
	{
		ShopExtensionConfirmWindow.Param param = new ShopExtensionConfirmWindow.Param();
		param.extension = extension;
		param.onDecided = onDecide;
		param.isCancel = isCancel;
		SceneManager.Instance.AddScene<ShopExtensionConfirmWindow>(
			onComplete: null,
			sceneParam: param);
	}

	/// <summary>
	/// きゅーちゃん拡張ユニット売却画面を表示。
	/// </summary>
	/// <param name="cutieItem">Cutie item.</param>
	protected void ShowShopSellCutieItemInfomation(CutieItemEntity cutieItem)
	{
		ShopCutieItemConfirmWindow.SellParam param = new ShopCutieItemConfirmWindow.SellParam();
		param.cutieItem = cutieItem;
		param.onDecided = OnDecideCutieItem;
		// Each cutie subtype supplies its held amount; any other CutieItemEntity leaves
		// currentAmount at its default.
		if(cutieItem is UserCutieGrowthItemData)
		{
			param.currentAmount = ((UserCutieGrowthItemData)cutieItem).havingAmount;
		}
		else if(cutieItem is UserCutieCureItemData)
		{
			param.currentAmount = ((UserCutieCureItemData)cutieItem).havingAmount;
		}
		else if(cutieItem is UserCutieUtilityItemData)
		{
			param.currentAmount = ((UserCutieUtilityItemData)cutieItem).havingAmount;
		}
		SceneManager.Instance.AddScene<ShopCutieItemConfirmWindow>(
			onComplete: null,
			sceneParam: param);
	}

	/// <summary>
	/// スキルブック売却画面を表示。
	/// </summary>
	/// <param name="skillBook">Skill book.</param>
	protected void ShowShopSellSkillBookInfomation(UserSkillBookData skillBook)
	{
		ShopSkillBookConfirmWindow.Param param = new ShopSkillBookConfirmWindow.Param(skillBook, true, OnDecideSkillBook);
		SceneManager.Instance.AddScene<ShopSkillBookConfirmWindow>(
			onComplete: null,
			sceneParam: param);
	}

	/// <summary>
	/// 複数のユーザ拡張を売却する時の画面を表示。
	/// </summary>
	/// <param name="userExtensions">User extensions.</param>
	public void ShowShopMultiSellExtensionInformation(List<UserExtensionLargeData> userExtensions, System.Action onCancel)
	{
		ShopMultiSellConfirmWindow.ExtensionSellParam param = new ShopMultiSellConfirmWindow.ExtensionSellParam();
		param.userExtensions = userExtensions;
		param.onCancel = onCancel;
		// The caller's list is passed to the window itself, and confirming sends it to
		// OnDecideMultiSellExtension.
		param.onDecide = OnDecideMultiSellExtension;
		SceneManager.Instance.AddScene<ShopMultiSellConfirmWindow>(
			onComplete: null,
			sceneParam: param);
	}

    /// <summary>
    /// 売却決定。
    /// </summary>
	protected void OnDecide(UserItemBase userItem, long requestAmount)
	{
		// A zero or negative amount means nothing to sell, so no window opens.
		if(requestAmount <= 0)
		{
			return;
		}

		// The callbacks are passed as their current values, so handlers added or removed later do
		// not affect this sale.
		ShopCommonWindow.OpenSell(userItem, requestAmount, ShopCommonWindow.Step.Confirm, _onCompleteSellItem, _onCloseWindow);
	}

	/// <summary>
	/// 複数アイテム売却決定。
	/// </summary>
	/// <param name="userItems">User items.</param>
	protected void OnDecideMultiSellGameItem(List<UserItemBase> userItems)
	{
		if(userItems == null || userItems.Count <= 0)
		{
			return;
		}

		// Taken before the request so the result window can show the balance before and after the
		// sale.
		_beforeCoin = MyUserData.Instance.coin;
		ShopService shopService = ShopServiceGenerated.New();

		//わたされてくるのはUserItemBaseなのでUserGameItemLargeDataをリストに変換。20151012
		List<long> ids = new List<long>();
		// Only game items contribute ids; other entries in the list are left out of the request.
		for(int i = 0; i < userItems.Count; i++)
		{
			if(userItems[i] is UserGameItemLargeData)
			{
				ids.Add(userItems[i].id);
			}
		}

		shopService.GameItemMultiSale(
		                              ids,
		                              onSuccess: OnSuccessMultiSellItem,
		                              onFailure: OnFailureSellItem
		                              );
	}

	/// <summary>
	/// 複数拡張ユニット売却決定
	/// </summary>
	/// <param name="userExtensions">User extensions.</param>
	protected void OnDecideMultiSellExtension(List<UserExtensionLargeData> userExtensions)
	{
		if(userExtensions == null || userExtensions.Count <= 0)
		{
			return;
		}

		_beforeCoin = MyUserData.Instance.coin;
		ShopService shopService = ShopServiceGenerated.New();

		List<long> ids = new List<long>();
		for(int i = 0; i < userExtensions.Count; i++)
		{
			ids.Add(userExtensions[i].id);
		}

		shopService.ExtensionMultiSale(
		                              ids,
		                              onSuccess: OnSuccessMultiSellItem,
		                              onFailure: OnFailureSellItem
		                              );
	}

	/// <summary>
	/// 複数アイテム売却が成功した時に呼ばれる
	/// </summary>
	private void OnSuccessMultiSellItem(int afterCoin, string overflowMessage)
	{
		// For example, if the balance was 1000 before and the server returns 1450, the window
		// shows both values. Closing it runs the completion callbacks, so scenes refresh only
		// after the result is dismissed.
		ShopMultiSellResultWindow.WindowParam param = new ShopMultiSellResultWindow.WindowParam();
		param.beforeCoin = _beforeCoin;
		param.afterCoin = afterCoin;
		param.onClose = _onCompleteSellItem;
		param.overflowMessage = overflowMessage;

		SceneManager.Instance.AddScene<ShopMultiSellResultWindow>(
			onComplete: null,
			sceneParam: param);
	}

	/// <summary>
	/// 拡張ユニットの売却決定
	/// </summary>
	/// <param name="extension">Extension.</param>
	/// <param name="requestAmount">Request amount.</param>
	protected void OnDecideExtension(UserExtensionLargeData extension, int requestAmount)
	{
		// Extensions take an int amount, unlike the long used for the other item kinds, but the
		// same zero-or-negative rule applies.
		if(requestAmount <= 0)
		{
			return;
		}

		ShopCommonWindow.OpenSell(extension, requestAmount, ShopCommonWindow.Step.Confirm, _onCompleteSellItem, _onCloseWindow);
	}

	/// <summary>
	/// きゅーちゃん拡張ユニット売却決定
	/// </summary>
	/// <param name="cutieItem">Cutie item.</param>
	/// <param name="requestAmount">Request amount.</param>
	protected void OnDecideCutieItem(CutieItemEntity cutieItem, long requestAmount)
	{
		if(requestAmount <= 0)
		{
			return;
		}

		ShopCommonWindow.OpenSell(cutieItem, requestAmount, ShopCommonWindow.Step.Confirm, _onCompleteSellItem, _onCloseWindow);
	}

	/// <summary>
	/// スキルブック売却決定
	/// </summary>
	/// <param name="skillBook">Skill book.</param>
	/// <param name="requestAmount">Request amount.</param>
	protected void OnDecideSkillBook(UserSkillBookData skillBook, long requestAmount)
	{
		if(requestAmount <= 0)
		{
			return;
		}

		ShopCommonWindow.OpenSell(skillBook, requestAmount, ShopCommonWindow.Step.Confirm, _onCompleteSellItem, _onCloseWindow);
	}

	/// <summary>
	/// 処理が失敗した時に呼ばれる
	/// </summary>
	/// <param name="metadata">Metadata.</param>
	protected virtual void OnFailureSellItem(Metadata metadata)
	{
		// Shared by both bulk-sale requests; the error metadata goes straight to the system
		// message manager.
		SystemMessageManager.Instance.HandleError(metadata);
	}
}
