/*
 * Describes the POST endpoint rival/duel/complete, flagged as needing a signature, with nine
 * required parameters, among them ability_type, damage_dealt, raw_damage_dealt,
 * is_apply_bonus_damage, duel_token and is_use_amulet.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class DuelCompleteRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public DuelCompleteRequest() {}
		public override string path { get { return "rival/duel/complete"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// The first read builds and caches the nine-entry table; later reads return that
				// same dictionary.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("player_id", Requirement.Required);
				_parameterKeys.Add("ability_type", Requirement.Required);
				_parameterKeys.Add("damage_dealt", Requirement.Required);
				_parameterKeys.Add("raw_damage_dealt", Requirement.Required);
				_parameterKeys.Add("is_apply_bonus_damage", Requirement.Required);
				// The same duel_token key that DuelStartRequest requires.
				_parameterKeys.Add("duel_token", Requirement.Required);
				_parameterKeys.Add("is_use_amulet", Requirement.Required);
				return _parameterKeys;
			}
		}

		/// <summary>
		/// The only Duel request class that returns true here.
		/// </summary>
		public override bool isSignatureRequired { get { return true; } }
	}
}
