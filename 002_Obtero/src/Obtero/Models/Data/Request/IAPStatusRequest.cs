/*
 * Describes a POST request to "usi_list" through AbstractRequest overrides, with Required session
 * and uid keys and no signature required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class IAPStatusRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public IAPStatusRequest()
		{
		}

		public override string path
		{
			get { return "usi_list"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.POST; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// This early return keeps one dictionary per instance; the key table below is
				// built only the first time this getter runs.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("uid", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
