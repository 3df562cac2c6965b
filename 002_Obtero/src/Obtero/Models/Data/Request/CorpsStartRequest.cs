/*
 * Describes the POST endpoint raid/corps/start, with no signature required, taking session,
 * event_id and corps_token, all required.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CorpsStartRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public CorpsStartRequest() {}
		public override string path { get { return "raid/corps/start"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Lazy build: the first read fills the dictionary and caches it, and every later
				// read returns the cached one.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("corps_token", Requirement.Required);
				return _parameterKeys;
			}
		}

		/// <summary>
		/// Returns false here, whereas CyclingCompleteRequest, CyclingConsumeItemRequest and
		/// DuelCompleteRequest return true.
		/// </summary>
		public override bool isSignatureRequired { get { return false; } }
	}
}
