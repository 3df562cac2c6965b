/*
 * Describes a POST request to "iapshop/list" by overriding AbstractRequest, with one Required
 * "session" key and no signature required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class IAPDataRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public IAPDataRequest()
		{
		}

		public override string path
		{
			get { return "iapshop/list"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.POST; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// The dictionary is filled on the first read and cached in the field; later reads
				// hand back the same instance.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
