/*
 * Describes an unsigned POST to "raid/fishing/start" that requires "session", "event_id" and
 * "raid_token". These are the same three keys the team start request uses.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class RaidFishingStartRequest : AbstractRequest
	{
		public RaidFishingStartRequest () : base()
		{
		}

		public override string path {
			get { return "raid/fishing/start"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // The null check makes the dictionary get filled only on the first read; the three
        // Required keys are added once.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("event_id", Requirement.Required);
			  this._parameterKeys.Add ("raid_token", Requirement.Required);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
