/*
 * Describes the GET endpoint raid/corps/update, the only corps request class using GET, with no
 * signature required. Session and event_id are required, while the two sequence-number keys and
 * generation are marked optional.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CorpsUpdateInfoRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public CorpsUpdateInfoRequest() {}
		public override string path { get { return "raid/corps/update"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.GET; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Cached after the first read, so the five entries are added once per instance.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("last_user_corps_action_seq_number", Requirement.Optional);
				_parameterKeys.Add("last_user_corps_drop_item_seq_number", Requirement.Optional);
				_parameterKeys.Add("generation", Requirement.Optional);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
