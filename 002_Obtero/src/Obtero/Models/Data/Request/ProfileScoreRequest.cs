/*
 * Describes an unsigned GET to "profile/score" that carries a required "session" and an optional
 * "player_id".
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ProfileScoreRequest : AbstractRequest
	{
		public ProfileScoreRequest () : base()
		{
		}

		public override string path {
			get { return "profile/score"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.GET; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // The null check means the Add calls run only on the first read for this instance. A newly
        // constructed request builds its own separate table.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("player_id", Requirement.Optional);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
