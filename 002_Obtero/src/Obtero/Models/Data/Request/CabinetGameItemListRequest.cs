/*
 * Describes the cabinet/game_item_list backend call as a GET request through AbstractRequest
 * overrides: a path, the method, three required parameter names and no signature.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CabinetGameItemListRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CabinetGameItemListRequest ()
		{
		}

		public override string path { 
			get {
				return "cabinet/game_item_list";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.GET;
			}
		}

		/// <summary>
		/// The getter creates the dictionary on first access and then reuses it. session,
		/// user_cabinet_id and game_item_type are all marked Required; no key is Optional.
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
						"game_item_type",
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
