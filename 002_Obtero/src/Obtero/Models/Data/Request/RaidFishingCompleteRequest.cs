/*
 * Describes the signed POST that finishes a fishing raid, sent to "raid/fishing/complete". It
 * carries eight keys: seven are required, including "raid_token", "damage", "ability_type" and
 * "is_use_amulet", while "last_user_fishing_id" is optional.
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class RaidFishingCompleteRequest : AbstractRequest
	{
		public RaidFishingCompleteRequest () : base()
		{
		}

		public override string path {
			get { return "raid/fishing/complete"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Cached after the first read, so the eight Add calls run once per request object.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("event_id", Requirement.Required);
			  this._parameterKeys.Add ("raid_token", Requirement.Required);
			  this._parameterKeys.Add ("damage", Requirement.Required);
			  this._parameterKeys.Add ("player_id", Requirement.Required);
			  this._parameterKeys.Add ("ability_type", Requirement.Required);
			  // Registered as Optional; it is the only key in this table that is not Required.
			  this._parameterKeys.Add ("last_user_fishing_id", Requirement.Optional);
			  this._parameterKeys.Add ("is_use_amulet", Requirement.Required);
        return this._parameterKeys;
			}
		}

		/// <summary>
		/// Returns true, in line with the other requests in this set that submit a "damage" value.
		/// </summary>
		public override bool isSignatureRequired {
			get { return true; }
		}
	}
}
