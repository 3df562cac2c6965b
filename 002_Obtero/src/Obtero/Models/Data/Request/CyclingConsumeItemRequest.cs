/*
 * Describes the POST endpoint cycling/consume_item, which requires session, event_id and item_id
 * and, unlike most request classes here, is flagged as needing a signature.
 */
using UnityEngine;
using System.Collections.Generic;
using Beltelio.Logic.Backend;
using Obtero.Models.Data.Response;

namespace Obtero.Models.Data.Request
{
	public class CyclingConsumeItemRequest : AbstractRequest {
		private Dictionary<string, Requirement> _parameterKeys;

		public CyclingConsumeItemRequest() {}
		public override string path { get { return "cycling/consume_item"; } }
		public override BackendRequest.RequestMethod requestMethod { get { return BackendRequest.RequestMethod.POST; } }
		public override Dictionary<string, Requirement> parameterKeys {
			get {
				// Cached after the first read, so the table is built once per instance.
				if (_parameterKeys != null) { return _parameterKeys; }
				_parameterKeys = new Dictionary<string, Requirement>();
				_parameterKeys.Add("session", Requirement.Required);
				_parameterKeys.Add("event_id", Requirement.Required);
				_parameterKeys.Add("item_id", Requirement.Required);
				return _parameterKeys;
			}
		}

		/// <summary>
		/// Returns true, while DuelConsumeItemRequest has the same item_id key but returns false.
		/// </summary>
		public override bool isSignatureRequired { get { return true; } }
	}
}
