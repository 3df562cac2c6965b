/*
 * Describes the cabinet/unlock_by_gold backend call as a POST request, with its path, method,
 * three required keys and a false signature flag given as AbstractRequest overrides.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CabinetUnlockByGoldRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CabinetUnlockByGoldRequest ()
		{
		}

		public override string path { 
			get {
				return "cabinet/unlock_by_gold";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// The getter caches the table after the first read. The keys are session, cabinet_id and
		/// unit, all Required; the cabinet key here is cabinet_id, not the user_cabinet_id used by
		/// the other cabinet calls.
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
						"cabinet_id",
						AbstractRequest.Requirement.Required
					}, 
					{
						"unit",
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
