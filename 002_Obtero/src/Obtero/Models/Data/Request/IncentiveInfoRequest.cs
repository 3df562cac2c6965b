/*
 * Describes a GET request to "login/incentive_info" through AbstractRequest overrides. It needs a
 * Required session and a Required incentive_id, and no signature is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class IncentiveInfoRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public IncentiveInfoRequest()
		{
		}

		public override string path
		{
			get { return "login/incentive_info"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.GET; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// Once filled, the stored dictionary is returned as is, so every read of
				// parameterKeys on one instance sees the same object.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("incentive_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
