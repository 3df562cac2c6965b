/*
 * Describes a team ranking fetch: an unsigned GET to "profile/team/ranking" that needs "session"
 * and "rows", with "page", "team_id" and "block_id" optional. It parallels the player ranking
 * request but has team and block keys in place of "type" and "player_id".
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class ProfileTeamRankingRequest : AbstractRequest
	{
		public ProfileTeamRankingRequest () : base()
		{
		}

		public override string path {
			get { return "profile/team/ranking"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.GET; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Cached after the first read. Adding a key means adding one more Add call before the
        // return, with a name not already listed.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("page", Requirement.Optional);
			  this._parameterKeys.Add ("team_id", Requirement.Optional);
			  this._parameterKeys.Add ("block_id", Requirement.Optional);
			  this._parameterKeys.Add ("rows", Requirement.Required);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
