/*
 * Describes a GET request to "interleague/showcase_history" through AbstractRequest overrides. It
 * requires the session and date keys, and no signature is required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class InterleagueShowcaseHistoryRequest : AbstractRequest
	{
		private Dictionary<string, Requirement> _parameterKeys;

		public InterleagueShowcaseHistoryRequest()
		{
		}

		public override string path
		{
			get { return "interleague/showcase_history"; }
		}

		public override BackendRequest.RequestMethod requestMethod
		{
			get { return BackendRequest.RequestMethod.GET; }
		}

		public override Dictionary<string, Requirement> parameterKeys
		{
			get {
				if(_parameterKeys != null) return _parameterKeys;
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				// Both keys are Required; the table is built once, on first read, and reused after
				// that.
				_parameterKeys.Add("date", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired
		{
			get { return false; }
		}
	}

}
