/*
 * Describes the common_serial_campaign/use_serial backend call as a POST request with session and
 * code as its required parameters.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class CommonSerialCampaignUseSerialRequest : AbstractRequest
	{
		private Dictionary<string, AbstractRequest.Requirement> _parameterKeys;

		public CommonSerialCampaignUseSerialRequest ()
		{
		}

		public override string path { 
			get {
				return "common_serial_campaign/use_serial";
			}
		}

		public override Beltelio.Logic.Backend.BackendRequest.RequestMethod requestMethod {
			get {
				return global::Beltelio.Logic.Backend.BackendRequest.RequestMethod.POST;
			}
		}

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
						"code",
						AbstractRequest.Requirement.Required
					}
				};
				return this._parameterKeys;
			}
		}

		/// <summary>
		/// Answers true, so this request sets isSignatureRequired while the detail and list_info
		/// campaign requests answer false.
		/// </summary>
		public override bool isSignatureRequired {
			get {
				return true;
			}
		}


	}
}
