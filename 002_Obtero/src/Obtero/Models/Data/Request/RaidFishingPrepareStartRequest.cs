/*
 * Describes an unsigned POST to "raid/fishing/prepare_start". It requires "session",
 * "user_fishing_raid_id" and "is_use_amulet" and leaves "selected_user_game_item_id" optional.
 * Unlike the fishing start request, it takes no "event_id" or "raid_token".
 */
using System.Collections.Generic;
using Beltelio.Logic.Backend;

namespace Obtero.Models.Data.Request
{
	public class RaidFishingPrepareStartRequest : AbstractRequest
	{
		public RaidFishingPrepareStartRequest () : base()
		{
		}

		public override string path {
			get { return "raid/fishing/prepare_start"; }
		}

		public override BackendRequest.RequestMethod requestMethod {
			get { return BackendRequest.RequestMethod.POST; }
		}

        private Dictionary<string, Requirement> _parameterKeys;
		public override Dictionary<string, Requirement> parameterKeys {
			get {
        // Built lazily on first access and stored, so every later read hands back the same
        // dictionary.
        if (_parameterKeys != null) return this._parameterKeys;
        this._parameterKeys = new Dictionary<string, Requirement>();
			  this._parameterKeys.Add ("session", Requirement.Required);
			  this._parameterKeys.Add ("user_fishing_raid_id", Requirement.Required);
			  this._parameterKeys.Add ("selected_user_game_item_id", Requirement.Optional);
			  this._parameterKeys.Add ("is_use_amulet", Requirement.Required);
        return this._parameterKeys;
			}
		}

		public override bool isSignatureRequired {
			get { return false; }
		}
	}
}
