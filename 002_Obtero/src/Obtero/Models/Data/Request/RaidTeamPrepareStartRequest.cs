/*
 * Describes an unsigned POST to "raid/team/prepare_start" in which all five keys are required:
 * "session", "event_id", "team_multi_raid_id", "consume_item_ids" and "is_use_amulet".
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class RaidTeamPrepareStartRequest : AbstractRequest
	{
		public RaidTeamPrepareStartRequest () : base()
		{
		}

		public override string path {
			get { return "raid/team/prepare_start"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Built once per object. No key here is Optional, unlike the fishing prepare request,
        // which makes its item selection optional.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("event_id", Requirement.Required);
			  this._parameterKeys.Add ("team_multi_raid_id", Requirement.Required);
			  this._parameterKeys.Add ("consume_item_ids", Requirement.Required);
			  this._parameterKeys.Add ("is_use_amulet", Requirement.Required);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
