/*
 * Describes the collection/wishlist/grant backend call as a POST request through AbstractRequest
 * overrides, with two required keys and one optional key.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CollectionWishlistGrantRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CollectionWishlistGrantRequest ()
		{
		}

		public override string path { 
			get {
				return "collection/wishlist/grant";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// The getter fills _parameterKeys lazily. session and user_collection_wishlist_id are
		/// Required, while try_grant_amount is Optional and may be left out without breaking any
		/// Required entry.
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
						"user_collection_wishlist_id",
						AbstractRequest.Requirement.Required
					}, 
					{
						"try_grant_amount",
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
