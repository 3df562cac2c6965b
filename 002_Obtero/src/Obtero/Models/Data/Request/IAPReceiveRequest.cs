/*
 * Describes a POST request to "receive_iap_gift" through AbstractRequest overrides. All four keys
 * (session, uid, shop_iap_id and grant_day) are Required, and no signature is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class IAPReceiveRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public IAPReceiveRequest()
		{
		}

		public override string path
		{
			get { return "receive_iap_gift"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.POST; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// After the first read the table is cached, so the four keys are added to one
				// dictionary that every later read shares.
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("uid", Requirement.Required);
				_parameterKeys.Add("shop_iap_id", Requirement.Required);
				_parameterKeys.Add("grant_day", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
