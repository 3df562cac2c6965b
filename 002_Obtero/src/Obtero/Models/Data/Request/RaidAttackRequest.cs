/*
 * Describes a signed POST to "raid/attack" in which "session", "user_raid_id", "damage" and
 * "practice_token" are all required.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class RaidAttackRequest : AbstractRequest
	{
		public RaidAttackRequest () : base()
		{
		}

		public override string path {
			get { return "raid/attack"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Created lazily and cached. All four keys are marked Required, so none of them is
        // optional for this call.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("user_raid_id", Requirement.Required);
			  this._parameterKeys.Add ("damage", Requirement.Required);
			  this._parameterKeys.Add ("practice_token", Requirement.Required);
        return this._parameterKeys;
			}
		}

		/// <summary>
		/// Returns true. In this set, the three requests that return true are also the three that
		/// send a "damage" value.
		/// </summary>
		public override bool isSignatureRequired {
			get { return true; }
		}
	}
}
