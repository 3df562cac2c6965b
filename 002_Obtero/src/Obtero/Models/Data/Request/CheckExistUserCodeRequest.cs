/*
 * Describes the check_exist_user_code backend call as a GET request that takes a user code and no
 * session; it overrides AbstractRequest's path, method, keys and signature flag.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CheckExistUserCodeRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CheckExistUserCodeRequest ()
		{
		}

		public override string path { 
			get {
				return "check_exist_user_code";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.GET;
			}
		}

		/// <summary>
		/// The getter creates a single-entry table the first time it is read, with user_code marked
		/// Required, and returns that stored instance from then on.
		/// </summary>
		public override Dictionary<string, AbstractRequest.Requirement> parameterKeys { 
			get {
				if (this._parameterKeys != null) {
					return this._parameterKeys;
				}
				this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement> { 
					{
						"user_code",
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
