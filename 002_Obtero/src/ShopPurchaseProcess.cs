/*
 * Holds the shop purchase flow's callbacks in one lazily created shared instance: item bought,
 * equip, window close and currency purchase. Callers add and remove handlers through the paired
 * methods, and Init clears all four. ShowShopItemInformation opens ShopCommonWindow at the input
 * step with amount 0, and OnDecide opens it at the confirm step with the chosen amount. Both pass
 * in the handlers that are registered at that moment.
 */
using System;
using System.Collections.Generic;
using Obtero;
using static Obtero.Const;
using Obtero.Models.Data;


// ショップの購入処理をまとめる
public class ShopPurchaseProcess
{
	protected Action _onCompleteBuyItem;
	protected EquipDelegate _onEquip;
	protected Action _onCloseWindow;
	protected Action _onPurchaseCurrency;
	
	private static ShopPurchaseProcess _instanse;
	public static ShopPurchaseProcess Instanse
	{
		get
		{
			// Created on first access and then reused; Init is what resets its handlers.
			if (_instanse == null)
			{
				_instanse = new ShopPurchaseProcess();
			}

			return _instanse;
		}
	}
	
	public void Init()
	{
		_onCompleteBuyItem = null;
		_onEquip = null;
		_onCloseWindow = null;
		_onPurchaseCurrency = null;
	}
	
	public void AddCompleteEvent(Action callback)
	{
		_onCompleteBuyItem += callback;
	}
	
	public delegate void EquipDelegate(List<UserItemLargeData> currents, List<UserItemLargeData> willEquips);
	public void AddEquipEvent(EquipDelegate onEquip)
	{
		_onEquip += onEquip;
	}
	
	public void AddCloseEvent(Action onCloseWindow)
	{
		_onCloseWindow += onCloseWindow;
	}
	
	public void AddPurchaseCurrencyEvent(Action callback)
	{
		_onPurchaseCurrency += callback;
	}
	
	public void RemoveCompleteEvent(Action callback)
	{
		_onCompleteBuyItem -= callback;
	}
	
	public void RemoveEquipEvent(EquipDelegate onEquip)
	{
		_onEquip -= onEquip;
	}

	public void RemoveCloseEvent(Action onCloseWindow)
	{
		_onCloseWindow -= onCloseWindow;
	}

	public void RemovePurchaseCurrencyEvent(Action callback)
	{
		_onPurchaseCurrency -= callback;
	}

	public void ShowShopItemInformation(ShopItemDataEntity shopItem, bool canEquipAvatarScene = false)
	{
		// The three Action fields are passed as their current delegate values, so handlers added
		// afterwards do not reach the opened window, while the equip lambda reads _onEquip when it
		// is called.
		ShopCommonWindow.OpenPurchase(					
					shopItem,
					0,
					ShopCommonWindow.Step.Input,
					_onCompleteBuyItem,
					(beforeItems, afterItems) =>
					{
						if (_onEquip != null)
							_onEquip(beforeItems, afterItems);
					},
					_onCloseWindow,
					_onPurchaseCurrency,
					canEquipAvatarScene
				);
	}
	
	public void OnDecide(ShopItemDataEntity shopItem, int requestAmount, bool canEquipAvatarScene = false)
	{
		// An amount of zero or less opens nothing.
		if (requestAmount <= 0)
			return;

		ShopCommonWindow.OpenPurchase(
					shopItem,
					requestAmount,
					ShopCommonWindow.Step.Confirm,
					_onCompleteBuyItem,
					(beforeItems, afterItems) =>
					{
						if (_onEquip != null)
							_onEquip(beforeItems, afterItems);
					},
					_onCloseWindow,
					_onPurchaseCurrency,
					canEquipAvatarScene
				);
	}
}
