/*
 * Describes the POST endpoint duel/npc_team/timeline_history, with no signature required,
 * requiring session, event_id and since_seq_number.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class DuelNpcTeamTimelineHistoryRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public DuelNpcTeamTimelineHistoryRequest() {}
		public override string path { get { return "duel/npc_team/timeline_history"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// The first read builds and caches the table; every later read returns that
				// instance.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				// Required here, whereas DuelNpcTeamTimelineRequest requires seq_number instead
				// and adds an optional for_refresh.
				_parameterKeys.Add("since_seq_number", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
