/*
 * Describes an unsigned GET to "profile/team/score". Unlike the team profile request, it marks
 * "team_id" as required alongside "session".
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ProfileTeamScoreRequest : AbstractRequest
	{
		public ProfileTeamScoreRequest () : base()
		{
		}

		public override string path {
			get { return "profile/team/score"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.GET; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // The first read creates and fills the dictionary; each later read skips straight to
        // returning the stored instance.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("team_id", Requirement.Required);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
