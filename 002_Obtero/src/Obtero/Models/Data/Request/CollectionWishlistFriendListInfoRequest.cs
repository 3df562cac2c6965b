/*
 * Describes the collection/wishlist/friend_list_info backend call as a GET request. Only its
 * session is required; paging, filtering and sorting keys are optional.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CollectionWishlistFriendListInfoRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CollectionWishlistFriendListInfoRequest ()
		{
		}

		public override string path { 
			get {
				return "collection/wishlist/friend_list_info";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.GET;
			}
		}

		/// <summary>
		/// The getter builds the table once and caches it in _parameterKeys. Only session is
		/// Required. page, team_filter, friend_filter, sort_column and sort_order are all marked
		/// Optional, so a request carrying session alone already covers every Required key listed
		/// here.
		/// </summary>
		public override Dictionary<string, AbstractRequest.Requirement> parameterKeys { 
			get {
				if (this._parameterKeys != null) {
					return this._parameterKeys;
				}
				this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement> { 
					{
						"session",
						AbstractRequest.Requirement.Required
					}, 
					{
						"page",
						AbstractRequest.Requirement.Optional
					}, 
					{
						"team_filter",
						AbstractRequest.Requirement.Optional
					}, 
					{
						"friend_filter",
						AbstractRequest.Requirement.Optional
					}, 
					{
						"sort_column",
						AbstractRequest.Requirement.Optional
					}, 
					{
						"sort_order",
						AbstractRequest.Requirement.Optional
					}
				};
				return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get {
				return false;
			}
		}


	}
}
