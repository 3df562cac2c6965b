/*
 * Describes an unsigned GET to "profile/player/detail" whose only required key is "session", with
 * "user_id" and "player_id" both optional. The class supplies only constants and a cached key
 * table to the base request type.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ProfilePlayerDetailRequest : AbstractRequest
	{
		public ProfilePlayerDetailRequest () : base()
		{
		}

		public override string path {
			get { return "profile/player/detail"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.GET; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Filled once per object. Because the same instance is handed out each time, a caller that
        // edits the returned dictionary changes it for every later read.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("user_id", Requirement.Optional);
			  this._parameterKeys.Add ("player_id", Requirement.Optional);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
