/*
 * Describes the POST endpoint duel/enter, with no signature required. Session, event_id and
 * player_id are required, the same three keys as CorpsEnterRequest.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class DuelEnterRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public DuelEnterRequest() {}
		public override string path { get { return "duel/enter"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// After the first read, the cached table is returned and the Add calls are
				// skipped.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("player_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		/// <summary>
		/// Flagged as not needing a signature.
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
