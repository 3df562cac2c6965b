/*
 * Describes the POST endpoint rival/duel/start, with no signature required, requiring session,
 * event_id and duel_token.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class DuelStartRequest : AbstractRequest {
		/// <summary>
		/// Null until the getter first runs.
		/// </summary>
		private Dictionary<string, Requirement> _parameterKeys;

		public DuelStartRequest() {}
		public override string path { get { return "rival/duel/start"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Returns the cached table after the first read instead of building a new one.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				// The same duel_token key that DuelCompleteRequest requires.
				_parameterKeys.Add("duel_token", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
