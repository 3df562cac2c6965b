/*
 * Declares collection and wishlist operations for subclasses, with results going to the success
 * delegates or OnFailure. Wishlist entries are added and cancelled by collectionItemId, but
 * granted and closed by the long userCollectionWishlistId. Only WishlistGrant passes data back,
 * namely an amount.
 */
using At.Pkgs.Logging;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class CollectionServiceGenerated : AbstractService
	{
		public delegate void OnSuccessComplete();
		public abstract void Complete(int collectionTaskId, OnSuccessComplete onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessWishlistAdd();
		/// <summary>
		/// requestAmount is an int?, so null is a legal argument.
		/// </summary>
		public abstract void WishlistAdd(int collectionItemId, int? requestAmount, OnSuccessWishlistAdd onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessWishlistListInfo();
		public abstract void WishlistListInfo(OnSuccessWishlistListInfo onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessWishlistCancel();
		public abstract void WishlistCancel(int collectionItemId, OnSuccessWishlistCancel onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessWishlistGrant(int grantAmount);
		/// <summary>
		/// tryGrantAmount is what the caller asks for, and grantAmount is what the callback
		/// reports. Callers should read the callback value rather than assume the two are equal.
		/// </summary>
		public abstract void WishlistGrant(long userCollectionWishlistId, int? tryGrantAmount, OnSuccessWishlistGrant onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessWishlistClose();
		public abstract void WishlistClose(long userCollectionWishlistId, OnSuccessWishlistClose onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessWishlistFriendListInfo();
		/// <summary>
		/// SortColumn is declared on CollectionService while SortOrder comes from Const. page and
		/// both filters are nullable.
		/// </summary>
		public abstract void WishlistFriendListInfo(int? page, int? teamFilter, int? friendFilter, CollectionService.SortColumn sortColumn, Const.SortOrder sortOrder, OnSuccessWishlistFriendListInfo onSuccess, OnFailure onFailure);
		
		public delegate void OnSuccessMedalExchange();
		public abstract void MedalExchange(int medalExchangeId, OnSuccessMedalExchange onSuccess, OnFailure onFailure);
		
		protected CollectionServiceGenerated() {}

		public static CollectionService New()
		{
			return new CollectionService();
		}
	}
}
