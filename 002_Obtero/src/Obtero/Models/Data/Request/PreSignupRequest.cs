/*
 * Describes the pre-signup backend call: an unsigned POST to the relative path "pre_signup" with
 * four required keys. It lists no "session" key and takes "challenge", "response", "uuid" and
 * "os_type" instead, so the call can be built before any session exists.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class PreSignupRequest : AbstractRequest
	{
		public PreSignupRequest () : base()
		{
		}

		public override string path {
			get { return "pre_signup"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // The table is built on the first read and then cached in the field. Every later read on
        // this object returns the same dictionary instance.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("challenge", Requirement.Required);
			  this._parameterKeys.Add ("response", Requirement.Required);
			  this._parameterKeys.Add ("uuid", Requirement.Required);
			  this._parameterKeys.Add ("os_type", Requirement.Required);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
