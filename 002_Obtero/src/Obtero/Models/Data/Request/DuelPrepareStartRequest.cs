/*
 * Describes the POST endpoint rival/duel/prepare_start, with no signature required. It requires
 * session, event_id, player_id, rival_id and is_use_amulet, and takes selected_user_game_item_id
 * as optional.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class DuelPrepareStartRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public DuelPrepareStartRequest() {}
		public override string path { get { return "rival/duel/prepare_start"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Built on the first read and cached, so the six keys are added once per instance.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("player_id", Requirement.Required);
				_parameterKeys.Add("rival_id", Requirement.Required);
				// An optional key placed between required ones.
				_parameterKeys.Add("selected_user_game_item_id", Requirement.Optional);
				_parameterKeys.Add("is_use_amulet", Requirement.Required);
				return _parameterKeys;
			}
		}

		/// <summary>
		/// Unlike DuelCompleteRequest, this request is not flagged for a signature.
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
