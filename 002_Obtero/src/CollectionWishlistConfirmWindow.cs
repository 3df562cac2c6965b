using System.Collections.Generic;
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using UnityEngine;

public class CollectionWishlistConfirmWindow : DialogWindow
{
	public static readonly int MaxCollectionRequestAmount = 99;

	[SerializeField]
	private ItemIcon _itemIcon;

	[SerializeField]
	private GameObject _bodyBackground;

	[SerializeField]
	private GameObject _stepCounter;

	[SerializeField]
	private StepCounter _requestAmounts;

	public enum PopupType
	{
		WishlistAddConfirm, // リクエスト
		WishlistCancelConfirm, // リクエスト解除
		WishlistGrantConfirm, // 依頼
		WishlistCloseConfirm,
		WishlistUntradable, // 不可トレード品
	}

	public delegate void OnRequestComplete(int requestAmount);

	private SceneParams _sceneParams;

	private class SceneParams : DialogWindowParams
	{
		public PopupType popupType;

		public int itemId;

		public int restAmount;

		public OnRequestComplete onRequestComplete;
	}

	public static void Open(PopupType popupType, int itemId, int restAmount = 0 , Button.ButtonParams buttonParams1 = null
							, Button.ButtonParams buttonParams2 = null
							, DialogWindowParamsBase.OnCloseComplete onCloseComplete = null
							, OnRequestComplete onRequestComplete = null, bool isDelayButtonEvent = false)
	{
		var sceneParams = new SceneParams();
		sceneParams.popupType = popupType;
		sceneParams.itemId = itemId;
		sceneParams.restAmount = restAmount;

		sceneParams.body = MasterDataManager.GetItem(itemId).name;
		sceneParams.buttonParams1 = buttonParams1;
		sceneParams.buttonParams2 = buttonParams2;
		sceneParams.onCloseComplete = onCloseComplete;
		sceneParams.onRequestComplete = onRequestComplete;
		sceneParams.isDelayButtonEvent = isDelayButtonEvent;

		switch (popupType)
		{
			case PopupType.WishlistAddConfirm:
				sceneParams.title = Localization.instance.Get("collection_wishlist_add_confirm_title");
				break;
			case PopupType.WishlistCancelConfirm:
				sceneParams.title = Localization.instance.Get("collection_wishlist_cancel_confirm_title");
				break;
			case PopupType.WishlistCloseConfirm:
				sceneParams.title = Localization.instance.Get("collection_wishlist_close_title");
				sceneParams.body = Localization.instance.Get("collection_wishlist_close_message");
				break;
			case PopupType.WishlistGrantConfirm:
				sceneParams.title = Localization.instance.Get("collection_wishlist_grant_confirm_title");
				break;
			case PopupType.WishlistUntradable:
				sceneParams.title = Localization.instance.Get("collection_wishlist_add_confirm_title");
				sceneParams.note = Localization.instance.Get("collection_wishlist_untradable_message");
				break;
		}

		Singleton<SceneManager>.Instance.AddScene<CollectionWishlistConfirmWindow>(null, sceneParams);
	}

	public override void InitWithParam(object sceneParams)
	{
		_sceneParams = (SceneParams) sceneParams;

		_stepCounter.SetActive(false);
		
		if (_sceneParams == null)
		{
			return;
		}

		if (_sceneParams.popupType == PopupType.WishlistCloseConfirm)
		{
			_bodyBackground.SetActive(false);
			_itemIcon.gameObject.SetActive(false);
		}
		else
		{
			var itemId = _sceneParams.itemId;

			_itemIcon.SetItemData(itemId, 1);

			_bodyBackground.SetActive(true);
			_itemIcon.gameObject.SetActive(true);

			var isGotItem = MyUserData.Instance.IsGotItem(itemId);
			var iconColor = isGotItem
							? Color.white
							: ColorSelector.GetColorByName("icon_disable_collection");

			_itemIcon.iconColor = iconColor;

			switch (_sceneParams.popupType)
			{
				case PopupType.WishlistAddConfirm:
					SetStepCounter(MaxCollectionRequestAmount);
					_stepCounter.SetActive(true);
					_sceneParams.buttonParams2.onClicked = RequestCollectionItem;
					break;
				case PopupType.WishlistGrantConfirm:
					{
						var restAmount = _sceneParams.restAmount;
						var havingAmount = MyUserData.Instance.GetItemHavingAmount(itemId);

						if (restAmount > havingAmount)
						{
							restAmount = havingAmount;
						}

						SetStepCounter(restAmount);

						_stepCounter.SetActive(true);
						_sceneParams.buttonParams2.onClicked = RequestCollectionItem;
						break;
					}
				case PopupType.WishlistCancelConfirm:
					{
						var wishlists = CollectionServiceGenerated.New().GetState().userCollectionWishlists;

						foreach (var wishlistItem in wishlists)
						{
							if (wishlistItem.itemId == itemId)
							{
								_itemIcon.SetItemData(itemId, wishlistItem.restAmount.GetValueOrDefault(-1));
							}
						}

					}
					break;
				default:
					break;
			}
		}

		base.InitWithParam(sceneParams);
		
		if (_sceneParams.popupType == PopupType.WishlistAddConfirm && !MyUserData.Instance.IsPassedTutorialPhase(TutorialPhaseLargeData.PhaseClass.TeamSelect))
		{
			dialog.buttons[1].IsEnabled = false;
		}
	}

	private void SetStepCounter(int maxAmount)
	{
		_requestAmounts.SetUp(1);
		_requestAmounts.maxValue = maxAmount;
		_requestAmounts.SetUpControlValues(1, maxAmount, 1);
	}

	private void RequestCollectionItem()
	{
		if (_sceneParams != null && _sceneParams.onRequestComplete != null)
		{
			_sceneParams.onRequestComplete((int)_requestAmounts.currentValue);
		}
	}
}
