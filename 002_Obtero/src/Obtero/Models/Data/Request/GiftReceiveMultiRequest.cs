/*
 * Describes a POST request to "gift/receive_multi" through AbstractRequest overrides. It takes two
 * Required keys, session and user_gift_ids, and its signature flag is off.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class GiftReceiveMultiRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public GiftReceiveMultiRequest()
		{
		}

		public override string path
		{
			get { return "gift/receive_multi"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.POST; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// The first read fills the dictionary, and every later read returns that same
				// object instead of building a new one.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("user_gift_ids", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
