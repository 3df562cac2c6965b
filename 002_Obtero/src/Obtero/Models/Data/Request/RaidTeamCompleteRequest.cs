/*
 * Describes the signed POST that finishes a team raid, sent to "raid/team/complete". It requires
 * "session", "event_id", "raid_token", "damage" and "is_use_amulet", with "success_count"
 * optional.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class RaidTeamCompleteRequest : AbstractRequest
	{
		public RaidTeamCompleteRequest () : base()
		{
		}

		public override string path {
			get { return "raid/team/complete"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Cached after the first read; any new key must not repeat an existing name, or Add
        // throws.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("event_id", Requirement.Required);
			  this._parameterKeys.Add ("raid_token", Requirement.Required);
			  this._parameterKeys.Add ("damage", Requirement.Required);
			  this._parameterKeys.Add ("is_use_amulet", Requirement.Required);
			  this._parameterKeys.Add ("success_count", Requirement.Optional);
        return this._parameterKeys;
			}
		}

		/// <summary>
		/// Returns true, matching the other complete and attack requests here that carry "damage".
		/// </summary>
		public override bool isSignatureRequired {
			get { return true; }
		}
	}
}
