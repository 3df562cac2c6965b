/*
 * Describes the POST endpoint duel/consume_item, with no signature required, requiring session,
 * event_id and item_id, with team_event_cheer_expired_at optional.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class DuelConsumeItemRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public DuelConsumeItemRequest() {}
		/// <summary>
		/// This path has no rival/ prefix, unlike those of DuelCompleteRequest,
		/// DuelPrepareStartRequest and DuelStartRequest.
		/// </summary>
		public override string path { get { return "duel/consume_item"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Cached after the first read, so the four keys are added only once per instance.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("item_id", Requirement.Required);
				_parameterKeys.Add("team_event_cheer_expired_at", Requirement.Optional);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
