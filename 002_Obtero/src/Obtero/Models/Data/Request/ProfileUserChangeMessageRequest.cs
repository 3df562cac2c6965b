/*
 * Describes an unsigned POST to "profile/user/change_message" that takes a required "session" and
 * a required "message".
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ProfileUserChangeMessageRequest : AbstractRequest
	{
		public ProfileUserChangeMessageRequest () : base()
		{
		}

		public override string path {
			get { return "profile/user/change_message"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Lazily populated and cached in the backing field. Repeated reads do not call Add again,
        // so they cannot throw for a duplicate key.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("message", Requirement.Required);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
