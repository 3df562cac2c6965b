/*
 * Describes the POST endpoint duel/game, with no signature required, requiring session, event_id
 * and duel_phase.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class DuelGameRequest : AbstractRequest {
		/// <summary>
		/// Null before the first read of parameterKeys; it holds the shared table after that.
		/// </summary>
		private Dictionary<string, Requirement> _parameterKeys;

		public DuelGameRequest() {}
		public override string path { get { return "duel/game"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Returns the cached table, so the three Add calls run once per instance.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("duel_phase", Requirement.Required);
				return _parameterKeys;
			}
		}

		/// <summary>
		/// No signature is flagged.
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
