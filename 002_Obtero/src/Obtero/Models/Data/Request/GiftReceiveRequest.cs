/*
 * Describes a POST request to "gift/receive" through AbstractRequest overrides. It takes a
 * Required session and a single Required user_gift_id, and no signature is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class GiftReceiveRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public GiftReceiveRequest()
		{
		}

		public override string path
		{
			get { return "gift/receive"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.POST; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// Without this early return, each read would allocate and fill a fresh dictionary;
				// with it, all reads share one instance.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("user_gift_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
