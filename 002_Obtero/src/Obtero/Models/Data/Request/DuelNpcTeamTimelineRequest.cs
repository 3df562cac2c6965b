/*
 * Describes the POST endpoint duel/npc_team/timeline, with no signature required, requiring
 * session, event_id and seq_number, with for_refresh optional.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class DuelNpcTeamTimelineRequest : AbstractRequest {
		/// <summary>
		/// Filled by the parameterKeys getter on first use.
		/// </summary>
		private Dictionary<string, Requirement> _parameterKeys;

		public DuelNpcTeamTimelineRequest() {}
		public override string path { get { return "duel/npc_team/timeline"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Later reads skip the Add calls and return the cached table.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("seq_number", Requirement.Required);
				// For_refresh is the one optional key.
				_parameterKeys.Add("for_refresh", Requirement.Optional);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
