/*
 * Describes the cabinet/put_in backend call as a POST request. Its path, method, required
 * parameter names and false signature flag are supplied as overrides of AbstractRequest.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CabinetPutInRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CabinetPutInRequest ()
		{
		}

		public override string path { 
			get {
				return "cabinet/put_in";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// The getter is filled lazily into _parameterKeys and is returned unchanged on later
		/// reads. It requires the same three keys as the cabinet/pull_out request: session,
		/// user_cabinet_id and user_game_item_ids.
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
						"user_cabinet_id",
						AbstractRequest.Requirement.Required
					}, 
					{
						"user_game_item_ids",
						AbstractRequest.Requirement.Required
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
