/*
 * Describes the POST endpoint cycling/start, with no signature required, requiring session,
 * event_id and token.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CyclingStartRequest : AbstractRequest {
		/// <summary>
		/// Backing store for the lazily built table.
		/// </summary>
		private Dictionary<string, Requirement> _parameterKeys;

		public CyclingStartRequest() {}
		public override string path { get { return "cycling/start"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Returns the table cached by an earlier read, so the Add calls make one pass per
				// instance.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				// The same key name, token, that CyclingCompleteRequest uses.
				_parameterKeys.Add("token", Requirement.Required);
				return _parameterKeys;
			}
		}

		public override bool isSignatureRequired { get { return false; } }
	}
}
