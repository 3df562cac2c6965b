/*
 * Describes the check_device backend call as a GET request. Its parameter table lists no session
 * key, unlike most requests of this kind.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CheckDeviceRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CheckDeviceRequest ()
		{
		}

		public override string path { 
			get {
				return "check_device";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.GET;
			}
		}

		/// <summary>
		/// The getter builds the table once and keeps it in _parameterKeys. It requires challenge,
		/// response and device_id, with no Optional entries, and returns the same cached dictionary
		/// on every later read.
		/// </summary>
		public override Dictionary<string, AbstractRequest.Requirement> parameterKeys { 
			get {
				if (this._parameterKeys != null) {
					return this._parameterKeys;
				}
				this._parameterKeys = new Dictionary<string, AbstractRequest.Requirement> { 
					{
						"challenge",
						AbstractRequest.Requirement.Required
					}, 
					{
						"response",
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
