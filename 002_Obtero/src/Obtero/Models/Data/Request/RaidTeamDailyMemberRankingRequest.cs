/*
 * Describes an unsigned GET to "raid/team/daily_member_ranking". It requires "session" and
 * "event_id" and leaves "team_id" and "phase" optional.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class RaidTeamDailyMemberRankingRequest : AbstractRequest
	{
		public RaidTeamDailyMemberRankingRequest () : base()
		{
		}

		public override string path {
			get { return "raid/team/daily_member_ranking"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.GET; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Filled once and reused. Required and Optional entries are interleaved in the order of
        // the Add calls.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("team_id", Requirement.Optional);
			  this._parameterKeys.Add ("event_id", Requirement.Required);
			  this._parameterKeys.Add ("phase", Requirement.Optional);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
