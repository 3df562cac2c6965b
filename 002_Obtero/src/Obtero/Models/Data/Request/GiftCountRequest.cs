/*
 * Describes a GET request to "gift/count" by overriding AbstractRequest members: the path, the
 * method, one Required "session" key, and a signature flag set to false.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class GiftCountRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public GiftCountRequest()
		{
		}

		public override string path
		{
			get { return "gift/count"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.GET; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// The dictionary is built on the first read only; later reads return this same
				// object, so any change a caller makes to it stays on the instance.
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
