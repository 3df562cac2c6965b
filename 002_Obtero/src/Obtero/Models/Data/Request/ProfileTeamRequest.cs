/*
 * Describes an unsigned GET to "profile/team" with a required "session" and an optional "team_id".
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ProfileTeamRequest : AbstractRequest
	{
		public ProfileTeamRequest () : base()
		{
		}

		public override string path {
			get { return "profile/team"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.GET; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Lazily created and then reused, so both reads and later edits act on the same dictionary
        // for the life of this request object.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("team_id", Requirement.Optional);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
