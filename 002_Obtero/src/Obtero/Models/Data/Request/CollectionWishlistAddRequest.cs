/*
 * Describes the collection/wishlist/add backend call as a POST request whose parameter table mixes
 * Required and Optional keys; its members are AbstractRequest overrides.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CollectionWishlistAddRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CollectionWishlistAddRequest ()
		{
		}

		public override string path { 
			get {
				return "collection/wishlist/add";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// The getter caches the table after the first read. session and collection_item_id are
		/// Required, while request_amount is marked Optional, so the table itself does not require
		/// an amount.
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
						"collection_item_id",
						AbstractRequest.Requirement.Required
					}, 
					{
						"request_amount",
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
