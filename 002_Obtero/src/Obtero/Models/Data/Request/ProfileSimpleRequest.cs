/*
 * Describes an unsigned GET to "profile/simple" with a required "session" and optional "user_id"
 * and "player_id". Its key set matches the player-detail request, and only the path differs.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ProfileSimpleRequest : AbstractRequest
	{
		public ProfileSimpleRequest () : base()
		{
		}

		public override string path {
			get { return "profile/simple"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.GET; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Built lazily on first access and reused afterwards, so the two Optional keys and the
        // Required one are registered exactly once per object.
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
