/*
 * Describes an unsigned GET to "profile/total_score" in which both "session" and "player_id" are
 * required. This contrasts with "profile/score", which leaves "player_id" optional.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ProfileTotalScoreRequest : AbstractRequest
	{
		public ProfileTotalScoreRequest () : base()
		{
		}

		public override string path {
			get { return "profile/total_score"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.GET; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Built once per object on first access. Both entries are Required, so neither key is
        // marked Optional in this table.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("player_id", Requirement.Required);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
