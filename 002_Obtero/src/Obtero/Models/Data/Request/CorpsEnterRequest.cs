/*
 * Describes the POST endpoint raid/corps/enter for AbstractRequest: its path, its method, no
 * signature required, and three required parameter names: session, event_id and player_id.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CorpsEnterRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public CorpsEnterRequest() {}
		public override string path { get { return "raid/corps/enter"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Built once per instance and cached in _parameterKeys. Later reads return that
				// same dictionary, so a caller that edits it changes what this request reports.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("player_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
