/*
 * Describes an unsigned POST to "remove_push_token" with four required keys: "challenge",
 * "response", "os_type" and "token". Like pre-signup, it lists no "session" key and uses the
 * challenge and response pair instead.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class RemovePushTokenRequest : AbstractRequest
	{
		public RemovePushTokenRequest () : base()
		{
		}

		public override string path {
			get { return "remove_push_token"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Cached in the backing field after the first read, so the table is built once per request
        // object.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("challenge", Requirement.Required);
			  this._parameterKeys.Add ("response", Requirement.Required);
			  this._parameterKeys.Add ("os_type", Requirement.Required);
			  this._parameterKeys.Add ("token", Requirement.Required);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
