/*
 * Describes the cabinet/pull_out backend call as a POST request through AbstractRequest overrides.
 * Its key set matches the cabinet/put_in request exactly, so the path is what separates the two
 * calls.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CabinetPullOutRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CabinetPullOutRequest ()
		{
		}

		public override string path { 
			get {
				return "cabinet/pull_out";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// The getter builds the table once and then reuses it. session, user_cabinet_id and
		/// user_game_item_ids are each Required; the last name is plural, but the table records
		/// only the key, not a value format.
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
