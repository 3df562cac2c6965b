/*
 * Describes the POST endpoint duel/game_list, with no signature required, taking a required
 * session and event_id and an optional date.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class DuelGameListRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public DuelGameListRequest() {}
		public override string path { get { return "duel/game_list"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// The first read fills and caches the table; later reads get that same instance.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				// Date is the only key here marked Requirement.Optional.
				_parameterKeys.Add("date", Requirement.Optional);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
