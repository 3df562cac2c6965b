/*
 * Declares the friend-related requests a concrete service must implement: sending, accepting,
 * rejecting, cancelling and removing friend requests, listing friends and requests, and toggling
 * per-friend flags. Every method returns void and reports its result through its own typed success
 * delegate or the shared OnFailure callback. Only the three list calls hand data back, each as a
 * FriendNumInfoData summary, a page of entries and a PagerData. The other callbacks take no
 * parameters, so no updated friend state comes back with them. New returns a fresh FriendService.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;
using Obtero.Service;

namespace Obtero.Service
{
	public abstract class FriendServiceGenerated : AbstractService
	{
		public delegate void OnSuccessAccept();
		public delegate void OnSuccessCancel();
		public delegate void OnSuccessChangeFavoriteStatus();
		public delegate void OnSuccessChangePairTrainingAndCollectionStatus();
		/// <summary>
		/// The list callbacks share one shape: friend counts first, then the entries for the
		/// requested page, then the PagerData describing that page.
		/// </summary>
		public delegate void OnSuccessList(FriendNumInfoData friendNumInfo, List<UserFriendData> userFriends, PagerData pager);
		public delegate void OnSuccessReceivedRequestList(FriendNumInfoData friendNumInfo, List<ReceivedUserFriendRequestData> userFriendRequests, PagerData pager);
		public delegate void OnSuccessReject();
		public delegate void OnSuccessRemove();
		public delegate void OnSuccessRequest();
		public delegate void OnSuccessRequestsCountInfo();
		public delegate void OnSuccessSendRequestList(FriendNumInfoData friendNumInfo, List<SendUserFriendRequestData> userFriendRequests, PagerData pager);



		public abstract void Request(long targetId, OnSuccessRequest onSuccess, OnFailure onFailure);



		/// <summary>
		/// page is nullable, so a caller may pass no page at all, while sortOrder and sortColumn
		/// must always be given; FriendService.SortColumn is the column enum used by all three list
		/// calls.
		/// </summary>
		public abstract void ReceivedRequestList(int? page, Const.SortOrder sortOrder, FriendService.SortColumn sortColumn, OnSuccessReceivedRequestList onSuccess, OnFailure onFailure);



		public abstract void SendRequestList(int? page, Const.SortOrder sortOrder, FriendService.SortColumn sortColumn, OnSuccessSendRequestList onSuccess, OnFailure onFailure);



		/// <summary>
		/// Reject, Cancel, Accept and Remove each name the other user by a long targetId and get
		/// back no data on success.
		/// </summary>
		public abstract void Reject(long targetId, OnSuccessReject onSuccess, OnFailure onFailure);



		public abstract void Cancel(long targetId, OnSuccessCancel onSuccess, OnFailure onFailure);



		public abstract void Accept(long targetId, OnSuccessAccept onSuccess, OnFailure onFailure);



		/// <summary>
		/// Every filter and page argument is nullable, so a caller passes null for any filter it
		/// does not want to set, while both sort arguments stay required.
		/// </summary>
		public abstract void List(int? page, int? positionFilter, int? pairTrainingAndCollectionFilter, int? favoriteFilter, int? leagueId, int? blockId, Const.SortOrder sortOrder, FriendService.SortColumn sortColumn, OnSuccessList onSuccess, OnFailure onFailure);



		public abstract void Remove(long targetId, OnSuccessRemove onSuccess, OnFailure onFailure);



		public abstract void RequestsCountInfo(OnSuccessRequestsCountInfo onSuccess, OnFailure onFailure);



		/// <summary>
		/// The bool status carries the flag's new value, so the same call both sets and clears it.
		/// </summary>
		public abstract void ChangeFavoriteStatus(long targetId, bool status, OnSuccessChangeFavoriteStatus onSuccess, OnFailure onFailure);



		public abstract void ChangePairTrainingAndCollectionStatus(long targetId, bool status, OnSuccessChangePairTrainingAndCollectionStatus onSuccess, OnFailure onFailure);


		/// <summary>
		/// Each call builds a new FriendService instance.
		/// </summary>
		public static FriendService New()
		{
			return new FriendService();
		}
	}
}
