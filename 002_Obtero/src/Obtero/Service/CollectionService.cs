/*
 * Wraps the collection backend calls. Each public method builds a request with snake_case
 * parameters and passes it to ApplicationLogic.Instance.Execute. On success, the callback reads
 * the typed response content, writes the result into shared client data and then calls onSuccess.
 * On failure, it hands the metadata to onFailure and changes nothing. The shared data is the
 * CollectionState kept in StateManager, reached through GetState, and the MyUserData.Instance
 * singleton.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Models.State;
using Obtero.Logic;

namespace Obtero.Service
{
	public class CollectionService : CollectionServiceGenerated
	{
		/// <summary>
		/// Returns the CollectionState held by StateManager. If none is registered yet, it creates
		/// an empty one and registers it, so later calls and every response callback in this class
		/// work on that same instance.
		/// </summary>
		public CollectionState GetState()
		{
			var state = StateManager.Instance.GetState<CollectionState>();
			if (state == null)
			{
				state = new CollectionState();
				StateManager.Instance.SetState(state);
			}
			return state;
		}

		/// <summary>
		/// Sent to the server as the integer "sort_column" value: CollectionRequest is 1 and
		/// Collection follows as 2.
		/// </summary>
		public enum SortColumn
		{
			CollectionRequest = 1,
			Collection,
		}

		public override void Complete(
			int collectionTaskId,
			OnSuccessComplete onSuccess,
			OnFailure onFailure
			)
		{
			var request = new CollectionCompleteRequest();
			request.parameters.Add("collection_task_id", collectionTaskId);
			ApplicationLogic.Instance.Execute(request, (metadata) =>
				{
		            if (metadata.isSuccess)
		            {
		                var response = metadata.backendResult.responseObject.GetContent<CollectionCompleteResponse>();
						MyUserData.Instance.AddOrUpdateUserItem(response.userItems, true);

		                onSuccess();
		            }
		            else
		            {
		                onFailure(metadata);
		            }
		        }
			);
		}

		public override void WishlistListInfo(
			OnSuccessWishlistListInfo onSuccess,
			OnFailure onFailure
			)
		{
			var request = new CollectionWishlistListInfoRequest();
			ApplicationLogic.Instance.Execute(request, (metadata) =>
				{
		            if (metadata.isSuccess)
		            {
		                var response = metadata.backendResult.responseObject.GetContent<CollectionWishlistListInfoResponse>();
						// Replaces the whole list of the user's wishlists with the server's list
						// instead of merging into it.
						GetState().userCollectionWishlists = response.userCollectionWishlists;
		                onSuccess();
		            }
		            else
		            {
		                onFailure(metadata);
		            }
		        }
			);
		}

		public override void WishlistAdd(
			int collectionItemId,
			int? collectionWishAmount,
			OnSuccessWishlistAdd onSuccess,
			OnFailure onFailure
			)
		{
			var request = new CollectionWishlistAddRequest();
			request.parameters.Add("collection_item_id", collectionItemId);
			// When no amount is given, the key is left out entirely, so the request carries only
			// the item id.
			if (collectionWishAmount != null)
				request.parameters.Add("request_amount", collectionWishAmount);
			ApplicationLogic.Instance.Execute(request, (metadata) =>
				{
		            if (metadata.isSuccess)
		            {
		                var response = metadata.backendResult.responseObject.GetContent<CollectionWishlistAddResponse>();
						// Merges the single wishlist returned by the server into the stored
						// wishlists, so an existing entry is updated rather than duplicated.
						GetState().AddOrUpdateWishlist(response.userCollectionWishlist);
		                onSuccess();
		            }
		            else
		            {
		                onFailure(metadata);
		            }
		        }
			);
		}

		public override void WishlistCancel(
			int collectionItemId,
			OnSuccessWishlistCancel onSuccess,
			OnFailure onFailure
			)
		{
			var request = new CollectionWishlistCancelRequest();
			request.parameters.Add("collection_item_id", collectionItemId);
			ApplicationLogic.Instance.Execute(request, (metadata) =>
				{
		            if (metadata.isSuccess)
		            {
		                var response = metadata.backendResult.responseObject.GetContent<CollectionWishlistCancelResponse>();
						// Removal uses the wishlist object returned by the server, not the item id
						// that was sent.
						GetState().RemoveWishlist(response.userCollectionWishlist);
		                onSuccess();
		            }
		            else
		            {
		                onFailure(metadata);
		            }
		        }
			);
		}

		public override void WishlistGrant(
			long userCollectionWishlistId,
			int? collectionTryGrantAmount,
			OnSuccessWishlistGrant onSuccess,
			OnFailure onFailure
			)
		{
			var request = new CollectionWishlistGrantRequest();
			request.parameters.Add("user_collection_wishlist_id", userCollectionWishlistId);
			if (collectionTryGrantAmount != null)
				request.parameters.Add("try_grant_amount", collectionTryGrantAmount);
			ApplicationLogic.Instance.Execute(request, (metadata) =>
				{
		            if (metadata.isSuccess)
		            {
		                var response = metadata.backendResult.responseObject.GetContent<CollectionWishlistGrantResponse>();
						MyUserData.Instance.AddOrUpdateUserItem(response.userItem);
						// A response without grantAmount is reported to the caller as 0.
						var grantAmount = response.grantAmount.HasValue ? response.grantAmount.Value : 0;
		                onSuccess(grantAmount);
		            }
		            else
		            {
		                onFailure(metadata);
		            }
		        }
			);
		}

		public override void WishlistClose(
			long userCollectionWishlistId,
			OnSuccessWishlistClose onSuccess,
			OnFailure onFailure
			)
		{
			var request = new CollectionWishlistCloseRequest();
			request.parameters.Add("user_collection_wishlist_id", userCollectionWishlistId);
			ApplicationLogic.Instance.Execute(request, (metadata) =>
				{
		            if (metadata.isSuccess)
		            {
		                var state = GetState();
		                var list = state.friendWishlistList;
		                // Drops the closed entry from the friend wishlist list by its long id,
		                // then assigns the list back to the state property.
		                DataUtil.RemoveByLongId(userCollectionWishlistId, list);
		                state.friendWishlistList = list;
		                onSuccess();
		            }
		            else
		            {
		                onFailure(metadata);
		            }
		        }
			);
		}

		public override void WishlistFriendListInfo(
			int? page,
			int? teamFilter,
			int? friendFilter,
			SortColumn sortColumn,
			Const.SortOrder sortOrder,
			OnSuccessWishlistFriendListInfo onSuccess,
			OnFailure onFailure
			)
		{
			var request = new CollectionWishlistFriendListInfoRequest();
			// With no page given, the request goes without a page key.
			if (page != null)
				request.parameters.Add("page", page.Value);
			// With sorting disabled, the filters and sort values are not sent at all.
			if (Obtero.Logic.ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Collection_Sort)) {
				if (teamFilter != null)
					request.parameters.Add("team_filter", teamFilter.Value);
				if (friendFilter != null)
					request.parameters.Add("friend_filter", friendFilter.Value);
				// Enum values are sent as integers; for example, SortColumn.Collection sends 2.
				request.parameters.Add("sort_column", (int)sortColumn);
				request.parameters.Add("sort_order", (int)sortOrder);
			}
			ApplicationLogic.Instance.Execute(request, (metadata) =>
				{
		            if (metadata.isSuccess)
		            {
		                var response = metadata.backendResult.responseObject.GetContent<CollectionWishlistFriendListInfoResponse>();
		                var state = GetState();
						// A page is appended only when nothing is stored yet or when it is later
						// than the last stored page. For example, with page 2 stored, a page 3
						// response replaces the pager and extends the list, while a repeated page
						// 2 or a new page 1 leaves both unchanged. Starting over from page 1
						// therefore needs friendWishlistPageData cleared first.
						if (state.friendWishlistPageData == null || 
							response.pager.currentPage > state.friendWishlistPageData.currentPage)
						{
							state.friendWishlistPageData = response.pager;
			                state.friendWishlistList.AddRange(response.userCollectionWishlistsWithUserInfo);
						}
		                // The unread flag is updated on every successful response, even when the
		                // page was not appended.
		                MyUserData.Instance.isExistUnreadCollectionWishlist = response.isExistUnreadCollectionWishlist;
		                onSuccess();
		            }
		            else
		            {
		                onFailure(metadata);
		            }
		        }
			);
		}

		public override void MedalExchange(
			int medalExchangeId,
			OnSuccessMedalExchange onSuccess,
			OnFailure onFailure
			)
		{
			var request = new CollectionMedalExchangeRequest();
			request.parameters.Add("medal_exchange_id", medalExchangeId);
			ApplicationLogic.Instance.Execute(request, (metadata) =>
				{
		            if (metadata.isSuccess)
		            {
		                var response = metadata.backendResult.responseObject.GetContent<CollectionMedalExchangeResponse>();
		                // The medal count is overwritten with the server's after-exchange value
		                // rather than worked out on the client.
		                MyUserData.Instance.medal = response.afterMedal;
		                onSuccess();
		            }
		            else
		            {
		                onFailure(metadata);
		            }
		        }
			);
		}
	}
}
