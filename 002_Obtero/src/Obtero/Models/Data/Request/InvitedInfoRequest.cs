/*
 * Describes a GET request to "invitation/invited_info" by overriding AbstractRequest, with only a
 * Required "session" key and no signature required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class InvitedInfoRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public InvitedInfoRequest()
		{
		}

		public override string path
		{
			get { return "invitation/invited_info"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.GET; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				// The first read builds and stores the dictionary; each later read returns that
				// stored instance.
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
