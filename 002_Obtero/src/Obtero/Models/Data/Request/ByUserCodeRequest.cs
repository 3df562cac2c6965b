/*
 * Describes the invitation/by_user_code backend call as a POST request, with a fixed path, three
 * required parameter names and a signature flag of false, all given as AbstractRequest overrides.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ByUserCodeRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public ByUserCodeRequest ()
		{
		}

		public override string path { 
			get {
				return "invitation/by_user_code";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

		/// <summary>
		/// The getter builds the table lazily and caches it in _parameterKeys. Alongside session it
		/// requires target_user_code and device_id, so this call names a device as well as a target
		/// code.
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
						"target_user_code",
						AbstractRequest.Requirement.Required
					}, 
					{
						"device_id",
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
