/*
 * Describes an unsigned GET to "profile/user/detail" with a required "session" and two optional
 * keys, "user_id" and "user_code".
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ProfileUserDetailRequest : AbstractRequest
	{
		public ProfileUserDetailRequest () : base()
		{
		}

		public override string path {
			get { return "profile/user/detail"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.GET; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Cached after the first read. The two lookup keys are both Optional here, so neither is
        // enforced as required by this table.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("user_id", Requirement.Optional);
			  this._parameterKeys.Add ("user_code", Requirement.Optional);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
