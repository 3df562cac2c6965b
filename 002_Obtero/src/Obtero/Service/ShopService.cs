/*
 * Runs each shop action against the backend: buying and selling items, recycle listings and
 * purchases, and currency exchanges. Each action builds a request with named parameters and passes
 * it to ApplicationLogic.Instance.Execute. The callback either applies the response to
 * MyUserData.Instance and then calls onSuccess, or passes the Metadata to onFailure without
 * touching local data. Most actions record gold and coin before the request so that sendEventLog
 * can compare them with the returned balances and write an event-log entry. Recycle list calls
 * store the full response in the shared ShopState from GetState and hand only the pager back. The
 * nested enums and the static mappers turn UI sort choices into the integers the backend receives.
 */
using System;
using System.Collections.Generic;
using Beltelio.Logic;
using Beltelio.Logic.Backend;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Util;
using UnityEngine;
using GalleTec;

namespace Obtero.Service {
	/// <summary>
	/// Every action overrides a member of ShopServiceGenerated, so each callback keeps the delegate
	/// signature that class declares.
	/// </summary>
	public class ShopService : ShopServiceGenerated {

		public ShopService() : base() {
		}

		// GameItemのソート順をバックエンドと合わせる
		public static RecycleGameItemSortColumn GetGameItemSortColumn(Const.SortType sortType)
		{
			switch (sortType)
			{
				case Const.SortType.Date:
					return ShopService.RecycleGameItemSortColumn.Date;
				case Const.SortType.Fielding:
					return ShopService.RecycleGameItemSortColumn.Fielding;
				case Const.SortType.Name:
					return ShopService.RecycleGameItemSortColumn.Name;
				case Const.SortType.Velocity:
					return ShopService.RecycleGameItemSortColumn.Velocity;
				case Const.SortType.Control:
					return ShopService.RecycleGameItemSortColumn.Control;
				case Const.SortType.BreakingBall:
					return ShopService.RecycleGameItemSortColumn.BreakingBall;
				case Const.SortType.Power:
					return ShopService.RecycleGameItemSortColumn.Power;
				case Const.SortType.Meet:
					return ShopService.RecycleGameItemSortColumn.Meet;
				case Const.SortType.Run:
					return ShopService.RecycleGameItemSortColumn.Run;
				default:
					return ShopService.RecycleGameItemSortColumn.Date;
			}
		}

		// ItemのソートをバックエンドAPIと合わせる
		public static RecycleItemSortColumn GetItemSortColumn(Const.SortType sortType)
		{
			switch (sortType)
			{
				case Const.SortType.Name:
					return RecycleItemSortColumn.Name;
				case Const.SortType.Date:
					return RecycleItemSortColumn.Date;
				case Const.SortType.Price:
					return RecycleItemSortColumn.Price;
				default:
					return RecycleItemSortColumn.Name;
			}
		}

		/// <summary>
		/// Buys amount units of a shop item paid with coin or gold. On success it reports the
		/// amount, the count now held, the shop item and the items gained, so the UI can show the
		/// result.
		/// </summary>
		public override void ItemPurchase(
			long shopItemId, 
			long amount, 
			ShopServiceGenerated.OnSuccessItemPurchase onSuccess,
			AbstractService.OnFailure onFailure)
		{

			var request = new ShopItemPurchaseRequest ();
			request.parameters.Add ("shop_item_id", shopItemId);
			request.parameters.Add ("amount", amount);

            // These are read before Execute because the success callback overwrites MyUserData's
            // gold and coin. sendEventLog needs the balances from before the purchase.
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {

					var response = metadata.backendResult.responseObject.GetContent<ShopItemPurchaseResponse>();
					
					// The response balances are nullable. Only a currency the backend returned is
					// overwritten, so a coin-only purchase leaves the local gold as it was.
					if (response.afterCoin != null)
					{
						MyUserData.Instance.coin = (int)response.afterCoin;
					}
					if (response.afterGold != null)
					{
						MyUserData.Instance.gold = (int)response.afterGold;
					}
					// havingAmount is the held count of a single user item. If userGameItems is
					// present, it is replaced by the size of that list, because each game item is
					// a separate entry.
					int havingAmount = 0;
					var specialItems = new List<ItemBase>();
					if(response.userItem != null) {
						specialItems.Add(response.userItem.item);
						havingAmount = response.userItem.havingAmount;
						MyUserData.Instance.AddOrUpdateUserItem(response.userItem);
					}
					if(response.userGameItems != null) {
						// This is the number of game items returned in this response, not the
						// total owned. For example, a response with three game items reports 3.
						havingAmount = response.userGameItems.Count;
						// Only the entries that AddOrUpdateUserGameItems returns are added to
						// specialItems, not the raw response list.
						var afters = MyUserData.Instance.AddOrUpdateUserGameItems(response.userGameItems);
						foreach(var item in afters) {
							specialItems.Add(item.gameItem);
						}
					}
					// Each returned currency is logged in its own call, and the other currency is
					// passed as unchanged. sendEventLog therefore sees only one currency change
					// per call and reaches its PURCHASE_ITEM branch when that balance went down.
					if (response.afterCoin != null)
					{
						sendEventLog((int)shopItemId, haveGold, haveGold, haveCoin, (int)response.afterCoin);	
					}
					if (response.afterGold != null)
					{
						sendEventLog((int)shopItemId, haveGold, (int)response.afterGold, haveCoin, haveCoin);
					}
					onSuccess(amount, havingAmount, response.shopItem, specialItems);
				} else {
					onFailure(metadata);
				}
			});
		}	

		/// <summary>
		/// When amount is null, no "amount" parameter is sent and the success callback reports 1 as
		/// the quantity sold.
		/// </summary>
		public override void ItemSale(
			long userItemId, 
			long? amount, 
			OnSuccessItemSale onSuccess, 
			AbstractService.OnFailure onFailure)
		{
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopItemSaleRequest ();
			request.parameters.Add ("user_item_id", userItemId);
			var amountAsInt = (long)1;
			if (amount != null) {
				amountAsInt = (long)amount;
				request.parameters.Add ("amount", amountAsInt);
			}

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<ShopItemSaleResponse>();

					// Unlike a purchase, afterCoin is a plain int here and is always written to
					// MyUserData.
					MyUserData.Instance.coin = response.afterCoin;
					MyUserData.Instance.AddOrUpdateUserItem(response.userItem);

					// The gold arguments are equal and the coin normally rises on a sale, so
					// sendEventLog takes a GAME_COIN branch. That branch does not include the id
					// in the event.
					sendEventLog((int)userItemId, haveGold, haveGold, haveCoin, response.afterCoin);
					onSuccess(response.afterCoin, amountAsInt, response.userItem.havingAmount, response.userItem.item, response.overflowMessage);
				} else {
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// Sells one game item. The success callback always reports 1 as the quantity.
		/// </summary>
		public override void GameItemSale(
			long userGameItemId,
			OnSuccessGameItemSale onSuccess,
			AbstractService.OnFailure onFailure)
		{
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopGameItemSaleRequest ();
			request.parameters.Add ("user_game_item_id", userGameItemId);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {
					// The game item is read before RemoveUserGameItem, while the entry still
					// exists in MyUserData. Its id is then used to count the copies that remain.
					var gameItem = MyUserData.Instance.GetUserGameItem(userGameItemId).gameItem;
					var response = metadata.backendResult.responseObject.GetContent<ShopGameItemSaleResponse>();
					MyUserData.Instance.coin = response.afterCoin;
					MyUserData.Instance.RemoveUserGameItem(userGameItemId);
					// This count is taken after the removal. Selling one of three copies of the
					// same game item reports 2.
					var afterHavingAmount = MyUserData.Instance.CountUserGameItems(gameItem.id);
					sendEventLog((int)userGameItemId, haveGold, haveGold, haveCoin, response.afterCoin);
					onSuccess(response.afterCoin, 1, afterHavingAmount, gameItem, response.overflowMessage);
				} else {
					onFailure(metadata);
				}
			});
		}	

		/// <summary>
		/// Requests one page of recycle items filtered by the given item types and sorted by the
		/// given order and column.
		/// </summary>
		public override void RecycleItemList(
			int? page, 
			List<ItemBase.ItemType> itemTypes,
			Const.SortOrder sortOrder,
			RecycleItemSortColumn sortColumn,
			OnSuccessRecycleItemList onSuccess, 
			AbstractService.OnFailure onFailure)
		{

			var request = new ShopRecycleItemListRequest ();
			// A null, zero or negative page is sent as 1. For example, page -3 requests page 1 and
			// page 2 is sent unchanged.
			request.parameters.Add ("page", ((page != null && page > 0) ? page : 1));
			// The type list is sent as the single value built by
			// EnumUtil.GenerateEnumValuesWithComma, not as a list parameter.
			request.parameters.Add ("item_types", EnumUtil.GenerateEnumValuesWithComma(itemTypes));
			request.parameters.Add ("sort_order", (int)sortOrder);
			request.parameters.Add ("sort_column", (int)sortColumn);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<ShopRecycleItemListResponse>();
					// The listing is kept in ShopState rather than passed to the callback. Callers
					// read the items from GetState() after onSuccess and receive only the pager
					// here.
					ShopState state = GetState ();
					state.StoreRecycleItemListResponse(response);

					onSuccess(response.pager);
				} else {
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// Shortcut for a single item type: it wraps itemType in a one-element list and asks for
		/// Date order, ascending.
		/// </summary>
		public void RecycleItemList (
			int? page, 
			ItemBase.ItemType itemType,
			OnSuccessRecycleItemList onSuccess, 
			AbstractService.OnFailure onFailure)
		{
			var itemTypes = new List<ItemBase.ItemType>();
			itemTypes.Add(itemType);

			RecycleItemList(
				page, 
				itemTypes, 
				Const.SortOrder.Ascending, 
				RecycleItemSortColumn.Date, 
				onSuccess, 
				onFailure);
		}

		/// <summary>
		/// Game-item listings take one item type, sent as its int, instead of a type list. The page
		/// rule and the ShopState storage work as in RecycleItemList.
		/// </summary>
		public override void RecycleGameItemList(
			int? page, 
			ItemBase.ItemType itemType,
			Const.SortOrder sortOrder,
			RecycleGameItemSortColumn sortColumn,
			OnSuccessRecycleGameItemList onSuccess, 
			AbstractService.OnFailure onFailure)
		{

			var request = new ShopRecycleGameItemListRequest ();
			request.parameters.Add ("page", ((page != null && page > 0) ? page : 1));
			request.parameters.Add ("item_type", (int)itemType);
			request.parameters.Add ("sort_order", (int)sortOrder);
			request.parameters.Add ("sort_column", (int)sortColumn);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<ShopRecycleGameItemListResponse>();
					ShopState state = GetState ();
					state.StoreRecycleGameItemListResponse(response);

					onSuccess(response.pager);
				} else {
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// Buys a recycle item with coin, then adds it to or updates it in MyUserData. The callback
		/// receives the updated user item and its held count from the response.
		/// </summary>
		public override void RecycleItemPurchase(
			long recycleItemId, 
			OnSuccessRecycleItemPurchase onSuccess, 
			AbstractService.OnFailure onFailure)
		{
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopRecycleItemPurchaseRequest ();
			request.parameters.Add ("recycle_item_id", recycleItemId);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<ShopRecycleItemPurchaseResponse>();
					MyUserData.Instance.coin = response.afterCoin;
					MyUserData.Instance.AddOrUpdateUserItem(response.userItem);

					sendEventLog((int)recycleItemId, haveGold, haveGold, haveCoin, response.afterCoin);
					onSuccess(response.userItem, response.userItem.havingAmount);
				} else {
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// Unlike RecycleItemPurchase, the held count is computed locally from MyUserData, not
		/// taken from the response.
		/// </summary>
		public override void RecycleGameItemPurchase(
			long recycleGameItemId, 
			OnSuccessRecycleGameItemPurchase onSuccess, 
			AbstractService.OnFailure onFailure)
		{
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopRecycleGameItemPurchaseRequest ();
			request.parameters.Add ("recycle_game_item_id", recycleGameItemId);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<ShopRecycleGameItemPurchaseResponse>();
					MyUserData.Instance.coin = response.afterCoin;
					MyUserData.Instance.AddOrUpdateUserGameItem(response.userGameItem);
					// Counting happens after AddOrUpdateUserGameItem, so the count includes the
					// copy just bought.
					var afterHavingAmount = MyUserData.Instance.CountUserGameItems(response.userGameItem.gameItemId);

					sendEventLog((int)recycleGameItemId, haveGold, haveGold, haveCoin, response.afterCoin);
					onSuccess(response.userGameItem, afterHavingAmount);
				} else {
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// The requested amount is passed back to onSuccess as given, not as a count read from the
		/// response.
		/// </summary>
		public override void RecycleItemSale(
			long userItemId, 
			long amount, 
			OnSuccessRecycleItemSale onSuccess, 
			AbstractService.OnFailure onFailure)
		{
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopRecycleItemSaleRequest ();
			request.parameters.Add ("user_item_id", userItemId);
			request.parameters.Add ("amount", amount);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<ShopRecycleItemSaleResponse>();

					MyUserData.Instance.coin = response.afterCoin;
					MyUserData.Instance.AddOrUpdateUserItem(response.userItem);

					sendEventLog((int)userItemId, haveGold, haveGold, haveCoin, response.afterCoin);
					onSuccess(response.afterCoin, amount, response.userItem.havingAmount, response.userItem.item, response.overflowMessage);
				} else {
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// Follows the same steps as GameItemSale through the recycle endpoint.
		/// </summary>
		public override void RecycleGameItemSale(
			long userGameItemId,
			OnSuccessRecycleGameItemSale onSuccess,
			AbstractService.OnFailure onFailure)
		{
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopRecycleGameItemSaleRequest ();
			request.parameters.Add ("user_game_item_id", userGameItemId);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<ShopRecycleGameItemSaleResponse>();
					// The game item must be read before RemoveUserGameItem below, or the entry for
					// userGameItemId would already be gone.
					var gameItem = MyUserData.Instance.GetUserGameItem(userGameItemId).gameItem;

					MyUserData.Instance.coin = response.afterCoin;
					MyUserData.Instance.RemoveUserGameItem(userGameItemId);
					var afterHavingAmount = MyUserData.Instance.CountUserGameItems(gameItem.id);

					sendEventLog((int)userGameItemId, haveGold, haveGold, haveCoin, response.afterCoin);
					onSuccess(response.afterCoin, 1, afterHavingAmount, gameItem, response.overflowMessage);
				} else {
					onFailure(metadata);
				}
			});
		}	

		/// <summary>
		/// Sells one extension. The success callback receives whatever RemoveUserExtension returns
		/// for the removed entry.
		/// </summary>
		public override void ExtensionSale (
			long userExtensionId,
			OnSuccessExtensionSale onSuccess,
			AbstractService.OnFailure onFailure) {
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopExtensionSaleRequest ();
			request.parameters.Add ("user_extension_id", userExtensionId);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<ShopExtensionSaleResponse>();

					MyUserData.Instance.coin = response.afterCoin;
					sendEventLog((int)userExtensionId, haveGold, haveGold, haveCoin, response.afterCoin);
					// The coin balance is set before RemoveUserExtension runs inside the onSuccess
					// arguments, so both are updated by the time the callback executes.
					onSuccess(response.afterCoin, MyUserData.Instance.RemoveUserExtension(userExtensionId), response.overflowMessage);
				} else {
					onFailure(metadata);
				}
			});
		}

	    /// <summary>
	    /// Exchanges using a gold-exchange entry. Both balances come back from the backend and
	    /// replace the local ones.
	    /// </summary>
	    public override void ExchangeGold(
			int goldExchangeId, 
			OnSuccessExchangeGold onSuccess, 
			AbstractService.OnFailure onFailure)
		{
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopExchangeGoldRequest ();
			request.parameters.Add ("gold_exchange_id", goldExchangeId);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata meta) {
				if (meta.isSuccess) {
					var response = meta.backendResult.responseObject.GetContent<ShopExchangeGoldResponse>();
					MyUserData.Instance.coin = response.afterCoin;
					MyUserData.Instance.gold = response.afterGold;
					// This is the only call here that passes a changed gold and a changed coin
					// together. If gold went down and coin went up, sendEventLog takes the
					// GAME_COIN branch with code "7", and the cost is the coin gained.
					sendEventLog(goldExchangeId, haveGold, response.afterGold, haveCoin, response.afterCoin);
					onSuccess(response.overflowMessage);
				} else {
					onFailure(meta);
				}
			});
		}	

		/// <summary>
		/// Exchanges coin for gacha points. It stores both returned balances and takes no balance
		/// snapshot, so no event log is sent.
		/// </summary>
		public override void ExchangeGachaPoint(
			int gachaPointExchangeId, 
			OnSuccessExchangeGachaPoint onSuccess, 
			AbstractService.OnFailure onFailure)
		{
			var request = new ShopExchangeGachaPointRequest ();
			request.parameters.Add ("gacha_point_exchange_id", gachaPointExchangeId);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata meta) {
				if (meta.isSuccess) {
					var response = meta.backendResult.responseObject.GetContent<ShopExchangeGachaPointResponse>();
					
					MyUserData.Instance.coin = response.afterCoin;
					MyUserData.Instance.gachaPoint = response.afterGachaPoint;

					onSuccess(response.afterCoin, response.afterGachaPoint);
				} else {
					onFailure(meta);
				}
			});
		}	

		/// <summary>
		/// Buys a bundle that can grant user items, game items, three kinds of cutie items and
		/// unlocked avatars in one response. Each present collection is merged into MyUserData.
		/// </summary>
		public override void MultiItemPurchase(
			long shopMultiItemId, 
			long amount, 
			ShopServiceGenerated.OnSuccessMultiItemPurchase onSuccess,
			AbstractService.OnFailure onFailure)
		{

			var request = new ShopMultiItemPurchaseRequest ();
			request.parameters.Add ("shop_multi_item_id", shopMultiItemId);
			request.parameters.Add ("amount", amount);

            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {

					var response = metadata.backendResult.responseObject.GetContent<ShopMultiItemPurchaseResponse>();
					
					if (response.afterCoin != null)
					{
						MyUserData.Instance.coin = (int)response.afterCoin;
					}
					if (response.afterGold != null)
					{
						MyUserData.Instance.gold = (int)response.afterGold;
					}
					int havingAmount = 0;
					var specialItems = new List<ItemBase>();
					if(response.userItems != null) {
						// 購入したアイテム（複数の場合は最後の1つ）の所持数をセット
						foreach (var userItem in response.userItems) 
						{
							specialItems.Add(userItem.item);
							havingAmount = userItem.havingAmount;
							MyUserData.Instance.AddOrUpdateUserItem(userItem);
						}
					}
					// If the bundle contains game items, havingAmount is replaced by the number of
					// game items returned, overriding any user-item count set above.
					if(response.userGameItems != null) {
						havingAmount = response.userGameItems.Count;
						var specialGameItems = MyUserData.Instance.AddOrUpdateUserGameItems(response.userGameItems);
						// The returned entries are checked for null before iterating. If the
						// result is null, no game items are added to specialItems.
						if (specialGameItems != null)
						{
							foreach(var item in specialGameItems) {
								specialItems.Add(item.gameItem);
							}
						}
					}
					// The three cutie item collections are saved to MyUserData but are not added
					// to specialItems, so the success callback does not list them.
					if (response.userCutieGrowthItems != null)
					{
						foreach (var userCutieGrowthItem in response.userCutieGrowthItems)
						{
							MyUserData.Instance.AddOrUpdateUserCutieGrowthItem(userCutieGrowthItem);
						}
					}
					if (response.userCutieCureItems != null)
					{
						foreach (var userCutieCureItem in response.userCutieCureItems)
						{
							MyUserData.Instance.AddOrUpdateUserCutieCureItem(userCutieCureItem);
						}
					}
					if (response.userCutieUtilityItems != null)
					{
						foreach (var userCutieUtilityItem in response.userCutieUtilityItems)
						{
							MyUserData.Instance.AddOrUpdateUserCutieUtilityItem(userCutieUtilityItem);
						}
					}
					// This call runs on every successful bundle purchase, with whatever
					// userUnlockedAvatars the response holds.
					MyUserData.Instance.AddOrUpdateUnlockedAvatars(response.userUnlockedAvatars);
					// As in ItemPurchase, each returned currency is logged separately against
					// unchanged values for the other currency.
					if (response.afterCoin != null)
					{
						sendEventLog((int)shopMultiItemId, haveGold, haveGold, haveCoin, (int)response.afterCoin);	
					}
					if (response.afterGold != null)
					{
						sendEventLog((int)shopMultiItemId, haveGold, (int)response.afterGold, haveCoin, haveCoin);
					}		
					onSuccess(amount, havingAmount, response.shopMultiItem, specialItems);
				} else {
					onFailure(metadata);
				}
			});
		}	

		/// <summary>
		/// Sells skill books. The returned user skill book replaces the local one, so its held
		/// count comes from the backend.
		/// </summary>
		public override void SkillBookSale(
			long userSkillBookId, 
			long amount, 
			OnSuccessSkillBookSale onSuccess, 
			AbstractService.OnFailure onFailure)
		{
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopSkillBookSaleRequest ();
			request.parameters.Add ("user_skill_book_id", userSkillBookId);
			request.parameters.Add ("amount", amount);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<ShopSkillBookSaleResponse>();

					MyUserData.Instance.coin = response.afterCoin;
					MyUserData.Instance.AddOrUpdateUserSkillBook(response.userSkillBook);

					sendEventLog((int)userSkillBookId, haveGold, haveGold, haveCoin, response.afterCoin);
					onSuccess(response.afterCoin, response.userSkillBook, response.overflowMessage);
				} else {
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// The response must contain userCutieGrowthItem, because its master and havingAmount are
		/// read directly. specialItems therefore always holds exactly that one master entry.
		/// </summary>
		public override void CutieGrowthItemPurchase(
			long shopCutieGrowthItemId, 
			long amount, 
			ShopServiceGenerated.OnSuccessCutieGrowthItemPurchase onSuccess,
			AbstractService.OnFailure onFailure)
		{
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopCutieGrowthItemPurchaseRequest ();
			request.parameters.Add ("shop_cutie_growth_item_id", shopCutieGrowthItemId);
			request.parameters.Add ("amount", amount);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {

					var response = metadata.backendResult.responseObject.GetContent<ShopCutieGrowthItemPurchaseResponse>();
					
					// Only the currencies the backend returned are written. Each one is then
					// logged in its own sendEventLog call below.
					if (response.afterCoin != null)
					{
						MyUserData.Instance.coin = (int)response.afterCoin;
					}
					if (response.afterGold != null)
					{
						MyUserData.Instance.gold = (int)response.afterGold;
					}
					int havingAmount = 0;
					var specialItems = new List<ItemBase>();
					specialItems.Add(response.userCutieGrowthItem.master);
					havingAmount = response.userCutieGrowthItem.havingAmount;
					MyUserData.Instance.AddOrUpdateUserCutieGrowthItem(response.userCutieGrowthItem);

					if (response.afterCoin != null)
					{
						sendEventLog((int)shopCutieGrowthItemId, haveGold, haveGold, haveCoin, (int)response.afterCoin);	
					}
					if (response.afterGold != null)
					{
						sendEventLog((int)shopCutieGrowthItemId, haveGold, (int)response.afterGold, haveCoin, haveCoin);
					}		
					onSuccess(amount, havingAmount, response.shopCutieGrowthItem, specialItems);
				} else {
					onFailure(metadata);
				}
			});
		}	

		/// <summary>
		/// Sells cutie growth items. The item record is updated before the coin balance, and both
		/// are done before onSuccess runs.
		/// </summary>
		public override void CutieGrowthItemSale(
			long userCutieGrowthItemId, 
			long amount, 
			OnSuccessCutieGrowthItemSale onSuccess, 
			AbstractService.OnFailure onFailure)
		{
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopCutieGrowthItemSaleRequest ();
			request.parameters.Add ("user_cutie_growth_item_id", userCutieGrowthItemId);
			request.parameters.Add ("amount", amount);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<ShopCutieGrowthItemSaleResponse>();

					MyUserData.Instance.AddOrUpdateUserCutieGrowthItem(response.userCutieGrowthItem);
					MyUserData.Instance.coin = response.afterCoin;

					sendEventLog((int)userCutieGrowthItemId, haveGold, haveGold, haveCoin, response.afterCoin);
					onSuccess(response.afterCoin, response.userCutieGrowthItem, response.overflowMessage);
				} else {
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// Follows the same steps as CutieGrowthItemPurchase, but reads userCutieCureItem and saves
		/// it as a cure item.
		/// </summary>
		public override void CutieCureItemPurchase(
			long shopCutieCureItemId, 
			long amount, 
			ShopServiceGenerated.OnSuccessCutieCureItemPurchase onSuccess,
			AbstractService.OnFailure onFailure)
		{
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopCutieCureItemPurchaseRequest ();
			request.parameters.Add ("shop_cutie_cure_item_id", shopCutieCureItemId);
			request.parameters.Add ("amount", amount);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {

					var response = metadata.backendResult.responseObject.GetContent<ShopCutieCureItemPurchaseResponse>();
					
					if (response.afterCoin != null)
					{
						MyUserData.Instance.coin = (int)response.afterCoin;
					}
					if (response.afterGold != null)
					{
						MyUserData.Instance.gold = (int)response.afterGold;
					}
					int havingAmount = 0;
					var specialItems = new List<ItemBase>();
					specialItems.Add(response.userCutieCureItem.master);
					havingAmount = response.userCutieCureItem.havingAmount;
					MyUserData.Instance.AddOrUpdateUserCutieCureItem(response.userCutieCureItem);

					if (response.afterCoin != null)
					{
						sendEventLog((int)shopCutieCureItemId, haveGold, haveGold, haveCoin, (int)response.afterCoin);	
					}
					if (response.afterGold != null)
					{
						sendEventLog((int)shopCutieCureItemId, haveGold, (int)response.afterGold, haveCoin, haveCoin);
					}		
					onSuccess(amount, havingAmount, response.shopCutieCureItem, specialItems);
				} else {
					onFailure(metadata);
				}
			});
		}	

		/// <summary>
		/// Follows the same steps as CutieGrowthItemSale for cure items.
		/// </summary>
		public override void CutieCureItemSale(
			long userCutieCureItemId, 
			long amount, 
			OnSuccessCutieCureItemSale onSuccess, 
			AbstractService.OnFailure onFailure)
		{
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopCutieCureItemSaleRequest ();
			request.parameters.Add ("user_cutie_cure_item_id", userCutieCureItemId);
			request.parameters.Add ("amount", amount);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<ShopCutieCureItemSaleResponse>();

					MyUserData.Instance.AddOrUpdateUserCutieCureItem(response.userCutieCureItem);
					MyUserData.Instance.coin = response.afterCoin;

					sendEventLog((int)userCutieCureItemId, haveGold, haveGold, haveCoin, response.afterCoin);
					onSuccess(response.afterCoin, response.userCutieCureItem, response.overflowMessage);
				} else {
					onFailure(metadata);
				}
			});
		}

		/// <summary>
		/// Sells several game items in one request. On success, each id in userGameItemIds is
		/// removed locally. On failure, local holdings are left as they were.
		/// </summary>
		public override void GameItemMultiSale(
			List<long> userGameItemIds,
			OnSuccessGameItemMultiSale onSuccess,
			AbstractService.OnFailure onFailure)
		{
            int haveGold = MyUserData.Instance.gold;
            int haveCoin = MyUserData.Instance.coin;

			var request = new ShopGameItemMultiSaleRequest ();
			// The id list is added to the parameters as a List<long>, without being joined into a
			// string.
			request.parameters.Add ("user_game_item_ids", userGameItemIds);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata meta) {
				if (meta.isSuccess) {
					var response = meta.backendResult.responseObject.GetContent<ShopGameItemMultiSaleResponse>();

					// Every id sent is removed, so the request list is treated as the list of sold
					// items. An empty list removes nothing but still stores afterCoin.
					for (var i = 0; i < userGameItemIds.Count; i++) 
					{
						MyUserData.Instance.RemoveUserGameItem(userGameItemIds[i]);
					}
					MyUserData.Instance.coin = response.afterCoin;
					// No single item applies to this sale, so 0 is passed as the id. For a coin
					// gain, the GAME_COIN branch does not send the id anyway.
					sendEventLog(0, haveGold, haveGold, haveCoin, response.afterCoin);
					onSuccess(response.afterCoin, response.overflowMessage);
				} else {
					onFailure(meta);
				}
			});
		}	

		/// <summary>
		/// Follows the same steps as GameItemMultiSale, removing each extension id locally after
		/// the backend confirms the sale.
		/// </summary>
		public override void ExtensionMultiSale(
			List<long> userExtensionIds, 
			OnSuccessExtensionMultiSale onSuccess, 
			AbstractService.OnFailure onFailure)
		{
			int haveGold = MyUserData.Instance.gold;
			int haveCoin = MyUserData.Instance.coin;


			var request = new ShopExtensionMultiSaleRequest ();
			request.parameters.Add ("user_extension_ids", userExtensionIds);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata meta) {
				if (meta.isSuccess) {
					var response = meta.backendResult.responseObject.GetContent<ShopExtensionMultiSaleResponse>();
					for (var i = 0; i < userExtensionIds.Count; i++) {
						MyUserData.Instance.RemoveUserExtension(userExtensionIds[i]);
					}
					MyUserData.Instance.coin = response.afterCoin;
					sendEventLog(0, haveGold, haveGold, haveCoin, response.afterCoin);
					onSuccess(response.afterCoin, response.overflowMessage);
				} else {
					onFailure(meta);
				}
			});
		}

		// 内部ログ関連
		private void sendEventLog(int shopItemId, int haveGold, int afterGold, int haveCoin, int afterCoin)
		{
			// A negative difference means the currency went down. For example, a coin balance of
			// 500 before and 350 after gives spentCoin -150.
			int spentGold = afterGold - haveGold;
			int spentCoin = afterCoin - haveCoin;

			int eventCost = 0;
			string eventType = string.Empty;
			string sendCode = string.Empty;
			// If only gold went down, the cost is the gold paid and the code is "1".
			if (spentGold < 0 && spentCoin == 0)
			{
				eventType = "PURCHASE_ITEM";
				eventCost = Math.Abs(spentGold);
				sendCode = "1";
			}
			else if (spentGold == 0 && spentCoin < 0)
			{
				eventType = "PURCHASE_ITEM";
				eventCost = Math.Abs(spentCoin);
				sendCode = "0";
			}
			else if (spentGold < 0 && spentCoin > 0)
			{
				eventType = "GAME_COIN";
				eventCost = Math.Abs(spentCoin);
				sendCode = "7";
			}
			else if (spentGold == 0 && spentCoin > 0)
			{
				eventType = "GAME_COIN";
				eventCost = Math.Abs(spentCoin);
				sendCode = "4";;
			}
			else
			{
				return;
			}

			// PURCHASE_ITEM events carry three parameters including the id. GAME_COIN events carry
			// only the code and the cost.
			if (eventType == "PURCHASE_ITEM")
			{
				string[] eventParams = { sendCode, eventCost.ToString(), shopItemId.ToString() };
				API.EventLog(eventType, eventParams);	
			}
			else if (eventType == "GAME_COIN")
			{
				string[] eventParams = { sendCode, eventCost.ToString()};
				API.EventLog(eventType, eventParams);	
			}
		}
		
		/// <summary>
		/// Creates ShopState on first use and registers it with StateManager.Instance. Later calls
		/// read the registered instance, so list responses stored through it are shared.
		/// </summary>
		public ShopState GetState ()
		{
			var state = StateManager.Instance.GetState<ShopState> ();
			if (state == null) {
				Debug.Log ("ShopState Init");
				state = new ShopState ();
				StateManager.Instance.SetState (state);
			}
			return state;
		}

		/// <summary>
		/// Follows the same steps as CutieGrowthItemPurchase, but reads userCutieUtilityItem and
		/// saves it as a utility item.
		/// </summary>
		public override void CutieUtilityItemPurchase(
			long shopCutieUtilityItemId, 
			long amount, 
			ShopServiceGenerated.OnSuccessCutieUtilityItemPurchase onSuccess,
			AbstractService.OnFailure onFailure)
		{
			int haveGold = MyUserData.Instance.gold;
			int haveCoin = MyUserData.Instance.coin;

			var request = new ShopCutieUtilityItemPurchaseRequest ();
			request.parameters.Add ("shop_cutie_utility_item_id", shopCutieUtilityItemId);
			request.parameters.Add ("amount", amount);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {

					var response = metadata.backendResult.responseObject.GetContent<ShopCutieUtilityItemPurchaseResponse>();

					if (response.afterCoin != null)
					{
						MyUserData.Instance.coin = (int)response.afterCoin;
					}
					if (response.afterGold != null)
					{
						MyUserData.Instance.gold = (int)response.afterGold;
					}
					int havingAmount = 0;
					var specialItems = new List<ItemBase>();
					specialItems.Add(response.userCutieUtilityItem.master);
					havingAmount = response.userCutieUtilityItem.havingAmount;
					MyUserData.Instance.AddOrUpdateUserCutieUtilityItem(response.userCutieUtilityItem);

					if (response.afterCoin != null)
					{
						sendEventLog((int)shopCutieUtilityItemId, haveGold, haveGold, haveCoin, (int)response.afterCoin);	
					}
					if (response.afterGold != null)
					{
						sendEventLog((int)shopCutieUtilityItemId, haveGold, (int)response.afterGold, haveCoin, haveCoin);
					}		
					onSuccess(amount, havingAmount, response.shopCutieUtilityItem, specialItems);
				} else {
					onFailure(metadata);
				}
			});
		}	

		/// <summary>
		/// Follows the same steps as CutieGrowthItemSale for utility items.
		/// </summary>
		public override void CutieUtilityItemSale(
			long userCutieUtilityItemId, 
			long amount, 
			OnSuccessCutieUtilityItemSale onSuccess, 
			AbstractService.OnFailure onFailure)
		{
			int haveGold = MyUserData.Instance.gold;
			int haveCoin = MyUserData.Instance.coin;

			var request = new ShopCutieUtilityItemSaleRequest ();
			request.parameters.Add ("user_cutie_utility_item_id", userCutieUtilityItemId);
			request.parameters.Add ("amount", amount);

			ApplicationLogic.Instance.Execute (request, delegate(Metadata metadata) {
				if (metadata.isSuccess) {
					var response = metadata.backendResult.responseObject.GetContent<ShopCutieUtilityItemSaleResponse>();

					MyUserData.Instance.AddOrUpdateUserCutieUtilityItem(response.userCutieUtilityItem);
					MyUserData.Instance.coin = response.afterCoin;

					sendEventLog((int)userCutieUtilityItemId, haveGold, haveGold, haveCoin, response.afterCoin);
					onSuccess(response.afterCoin, response.userCutieUtilityItem, response.overflowMessage);
				} else {
					onFailure(metadata);
				}
			});
		}
		
		/// <summary>
		/// These numbers are sent as the sort_column integer in RecycleGameItemList. Changing a
		/// value changes what the backend receives.
		/// </summary>
		public enum RecycleGameItemSortColumn
		{
			Fielding = 1,
			Power    = 2,
			Meet     = 3,
			Run      = 4,
			Velocity = 5,
			Control  = 6,
			BreakingBall = 7,
			Name     = 8,
			Date     = 9
		}
		
		/// <summary>
		/// These numbers are sent as sort_column in RecycleItemList. They differ from the game-item
		/// numbering, for example Date is 2 here and 9 above.
		/// </summary>
		public enum RecycleItemSortColumn
		{
			Name  = 1,
			Date  = 2,
			Price = 3
		}
	}
}
